/*
 * Describes one effect entry: its target, a calculation type, three integer factors and a duration
 * that grows with skill level. It is built from string-dictionary rows or read from binary, and
 * written back in the same field order. GetAttack picks an integer damage formula by Calc_Type.
 * The float overloads of GetCalc and GetCalc_1, and GetCalc_2 through GetCalc_8, are separate
 * formulas over attack, skill level, defence and both levels. Formulas that divide by a factor log
 * an error and return 0 when that factor is 0 or below.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;


#region PontencyRecord
[Serializable]
public class PontencyRecord
{
	public int index;
	public int subIndex;
	public ePONTENCY_TYPE type;
	public eAPPLY apply;
	public int Calc_Type;
	public int Calc_Factor1;
	public int Calc_Factor2;
	public int Calc_Factor3;
	public float Duration;
	public float Skl_Lv_Duration;
	public eCALC_TYPE Calc_Fluc;

	/// <summary>
	/// The two floats are read with ReadSingle and must stay between Calc_Factor3 and Calc_Fluc to
	/// match Write.
	/// </summary>
	public PontencyRecord( BinaryReader br )
	{
		index = br.ReadInt32();
		subIndex = br.ReadInt32();
		type = (ePONTENCY_TYPE)br.ReadInt32();
		apply = (eAPPLY)br.ReadInt32();

		Calc_Type = br.ReadInt32();
		Calc_Factor1 = br.ReadInt32();
		Calc_Factor2 = br.ReadInt32();
		Calc_Factor3 = br.ReadInt32();

		Duration = br.ReadSingle();
		Skl_Lv_Duration = br.ReadSingle();
		Calc_Fluc = (eCALC_TYPE)br.ReadInt32();
	}

	public PontencyRecord( Dictionary<string,string> _data )
	{
		subIndex = Converter.Get<int>( _data, "subIndex", 0 );
		index = Converter.Get<int>( _data, "index", 0 );
		
		type = Converter.Get< ePONTENCY_TYPE >( _data, "Type", ePONTENCY_TYPE.none );
		apply = Converter.Get< eAPPLY >( _data, "apply", eAPPLY.owner );
		Calc_Type = Converter.Get< int >( _data, "Calc_Type", 0 );
		Calc_Factor1 = Converter.Get< int >( _data, "Calc_Factor1", 0 );
		Calc_Factor2 = Converter.Get< int >( _data, "Calc_Factor2", 0 );
		Calc_Factor3 = Converter.Get< int >( _data, "Calc_Factor3", 0 );
		Duration = Converter.Get< float >( _data, "Duration", 0f );
		Skl_Lv_Duration = Converter.Get<float>( _data, "Skl_Lv_Duration", 0f );
		Calc_Fluc = Converter.Get<eCALC_TYPE>( _data, "Calc_Fluc", eCALC_TYPE.NONE );
	}

	public void Write( BinaryWriter bw )
	{
		bw.Write( index );
		bw.Write( subIndex );
		bw.Write( (int)type );
		bw.Write( (int)apply );

		bw.Write( Calc_Type );
		bw.Write( Calc_Factor1 );
		bw.Write( Calc_Factor2 );
		bw.Write( Calc_Factor3 );

		bw.Write( Duration );
		bw.Write( Skl_Lv_Duration );
		bw.Write( (int)Calc_Fluc );
	}

	public float GetDuration( int _skill_level )
	{
		// Level 1 or below gives the base Duration, and each higher level adds Skl_Lv_Duration.
		// For example, Duration 2 and Skl_Lv_Duration 0.5 at level 3 give 2 + 2 * 0.5 = 3.
		return Duration + Mathf.Max( 0 , _skill_level - 1 ) * Skl_Lv_Duration; 
	}	
	
	public int GetAttack(int _attack, int _defence, int _skill_lv) 
	{
		// Type 0 is attack minus defence, type 1 scales the factors by skill level, and type 2
		// returns Calc_Factor1 as a fixed value. Any other type logs an error and returns 0.
		switch (Calc_Type)
		{
			case 0: return GetCalc( _attack, _defence);
			case 1: return GetCalc_1( _attack, _defence, _skill_lv );
			case 2: return Calc_Factor1;
		}
		
		Debug.LogError( "PontencyTable::GetAttack()[ no code : " + Calc_Type );
		return 0;
	}
	
	public int GetCalc( int _attack, int _defence )
	{
		int result = _attack - _defence;
		// The result is never below 1; for example, 10 - 15 becomes 1.
		if ( result <= 0 ) result = 1;
		return result;
	}
	
	public int GetCalc_1( int _attack, int _defence, int _skill_lv )
	{
		// A skill level below 1 counts as 1. For example, factors 5 and 10 at level 2 with attack
		// 100 and defence 30 give fac1 10 and fac2 20, then 10 + 100 + 100 * 20 / 100 = 130, and
		// 130 - 30 = 100. The percentage term uses integer division and truncates.
		int fac1 = Calc_Factor1 * Mathf.Max( 1, _skill_lv );
		int fac2 = Calc_Factor2 * Mathf.Max( 1, _skill_lv );
		
		int result = fac1 + _attack + ( _attack * fac2 / 100 );
		result -= _defence;
		if ( result <= 0 ) result = 1;
		return result;		
	}


	//------------

	public float GetCalc( float _entity_attack, int _skill_level, float _target_defence, int _char_lev, int _enemy_lev ) { return ( _entity_attack * 100f ) / ( _target_defence + 100f ) * ( 1f + ( _char_lev - _enemy_lev ) / 50f ); }
	public float GetCalc_1( float _entity_attack, int _skill_level, float _target_defence, int _char_lev, int _enemy_lev ) 
	{ 
		if ( 0 >= Calc_Factor2 ) 
		{
			Debug.LogError( "GetCalc_1[0 >= Calc_Factor2] : " + Calc_Factor2  );
			return 0f;
		}

		// _skill_level / Calc_Factor2 is integer division, so level 7 with factor 3 adds 2, not
		// 2.33.
		return Calc_Factor1 + ( _skill_level / Calc_Factor2 ); 
	}

	public float GetCalc_2( float _entity_attack, int _skill_level, float _target_defence, int _char_lev, int _enemy_lev ) 
	{ 
		if ( 0 >= Calc_Factor3 ) 
		{
			Debug.LogError( "GetCalc_2[0 >= CalcGetCalc_2_Factor3] : " + Calc_Factor3  );
			return 0f;
		}

		// attack / Calc_Factor3 is float division because the attack is a float, while the skill
		// term is a plain integer product.
		return Calc_Factor1 + ( _skill_level * Calc_Factor2 ) + ( _entity_attack / Calc_Factor3);
	}
	
	public float GetCalc_3( float _entity_attack, int _skill_level, float _target_defence, int _char_lev, int _enemy_lev ) 
	{
		if ( 0 >= Calc_Factor2 ) 
		{
			Debug.LogError( "GetCalc_2[0 >= Calc_Factor2] : " + Calc_Factor2 );
			return 0f;
		}
		
		// Multiplying by 100 / (100 + defence) halves the result at defence 100. Each level of
		// difference over the enemy moves it 2 percent, so 5 levels higher multiplies by 1.1. The
		// skill term again truncates.
		return _entity_attack * ( Calc_Factor1 + ( _skill_level / Calc_Factor2  ) ) * 100f / ( 100f + _target_defence ) * ( 1f + ( _char_lev - _enemy_lev ) / 50f );
	}
	
	public float GetCalc_4( float _entity_attack, int _skill_level, float _target_defence, int _char_lev, int _enemy_lev ) 
	{
		if ( 0 >= Calc_Factor1 ) 
		{
			Debug.LogError( "GetCalc_2[0 >= GetCalc_4] : " + Calc_Factor1 );
			return 0f;
		}

		// For example, attack 40, level 3, Calc_Factor1 6 and Calc_Factor2 5 give 40 * 3 / 6 + 5 =
		// 25.
		return ( ( _entity_attack * _skill_level ) / Calc_Factor1 ) + Calc_Factor2;
	}
	
	public float GetCalc_5( float _entity_attack, int _skill_level, float _target_defence, int _char_lev, int _enemy_lev ) { return Calc_Factor1 + ( _skill_level * Calc_Factor2 ); }

	public float GetCalc_6( float _entity_attack, int _skill_level, float _target_defence, int _char_lev, int _enemy_lev ) 
	{ 
		if ( 0 >= Calc_Factor2 || 0 >= Calc_Factor3 ) 
		{
			Debug.LogError( "GetCalc_2[0 >= GetCalc_4] : " + Calc_Factor2 + ", " + Calc_Factor3  );
			return 0f;
		}
		
		// Both guards are needed: skill level / Calc_Factor2 is integer division, and attack /
		// Calc_Factor3 is float division.
		return Calc_Factor1 + ( _skill_level / Calc_Factor2 ) + ( _entity_attack / Calc_Factor3 );
		
	}
	public float GetCalc_7( float _entity_attack, int _skill_level, float _target_defence, int _char_lev, int _enemy_lev ) { return Calc_Factor1 + _skill_level; }

	public float GetCalc_8() { return Calc_Factor1; }
}
#endregion
