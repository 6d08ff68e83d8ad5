/*
 * Central holder for the game's data tables, reached through a singleton. Load reads each table
 * from its binary resource file and sets isLoad so CheckLoad runs it only once. Load_xls instead
 * rebuilds a table from a spreadsheet sheet, matching on sheet name. Save_xls writes the current
 * tables back to the binary files. GetTableXlsData supplies the spreadsheet path together with
 * those two callbacks as one bundle.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Pairs a spreadsheet path with a callback run per sheet and an action that saves the results.
/// </summary>
public class TableXlsData
{
    public delegate void LoadType(string _sheetName, List<Dictionary<string, string>> _data);

    public string xlsPath;
    public LoadType load;
    public UnityAction save;

    public TableXlsData(string _path, LoadType _load, UnityAction _save)
    {
        xlsPath = _path;
        load = _load;
        save = _save;
    }
}

public class TableMgr : XcSingleton<TableMgr>
{
    public bool isLoad = false;
    public StringTable stringTable;
    public EntityTable entityTable;
    public SkillTable skillTable;
    public PontencyTable pontencyTable;
    public MapTable mapTable;
    public ItemTable itemTable;
    public UpStatTable upstatTable;
    public EtcTable etcTable;
    public ActionTable actionTable;
    public MisstionTable misstionTable;

    public TableMgr() { }

    /// <summary>
    /// Safe to call repeatedly; only the first call reads files, because Load sets isLoad at its
    /// end.
    /// </summary>
    public void CheckLoad()
    {
        if (isLoad)
            return;

        Load();
    }

    /// <summary>
    /// Each constructor reads its file at once. isLoad is only set after all of them return, so a
    /// throw midway leaves it false and CheckLoad will try again.
    /// </summary>
    public void Load()
    {
        //1
        stringTable = new StringTable("Table/StringTable");
        //2
        skillTable = new SkillTable("Table/skillTable");
        //3
        mapTable = new MapTable("Table/MapTable");
        //4
        entityTable = new EntityTable("Table/EntityTable");
        //5
        misstionTable = new MisstionTable("Table/MisstionTable");
        //6
        actionTable = new ActionTable("Table/ActionTable");
        //7
        itemTable = new ItemTable("Table/ItemTable");
        //8
        pontencyTable = new PontencyTable("Table/PontencyTable");
        //9
        upstatTable = new UpStatTable("Table/UpStatTable");
        //10
        etcTable = new EtcTable("Table/EtcTable");

        isLoad = true;
    }

    /// <summary>
    /// Writes every table it names from its current in-memory contents, usually after Load_xls has
    /// rebuilt them from the spreadsheet. Each table must already exist, or its call throws.
    /// </summary>
    public void Save_xls()
    {
        //1
        stringTable.WriteTable("Table/StringTable");
        //2
        skillTable.WriteTable("Table/SkillTable");
        //3
        mapTable.WriteTable("Table/MapTable");
        //4
        entityTable.WriteTable("Table/EntityTable");
        //5
        misstionTable.WriteTable("Table/MisstionTable");
        //6
        itemTable.WriteTable("Table/ItemTable");
        //7
        pontencyTable.WriteTable("Table/PontencyTable");
        //8
        upstatTable.WriteTable("Table/UpStatTable");
        //9
        etcTable.WriteTable("Table/EtcTable");
    }

    /// <summary>
    /// Sheet names are compared case-insensitively, so "skilltable" selects SkillTable. A sheet
    /// matching none of these names is ignored. A matching sheet replaces the whole table object,
    /// so any code holding the old table keeps seeing the old data.
    /// </summary>
    public void Load_xls(string _sheetName, List<Dictionary<string, string>> _data)
    {
        if (string.Compare(_sheetName, "StringTable", true) == 0)
            stringTable = new StringTable(_data);
        else if (string.Compare(_sheetName, "MapTable", true) == 0)
            mapTable = new MapTable(_data);
        else if (string.Compare(_sheetName, "EntityTable", true) == 0)
            entityTable = new EntityTable(_data);
        else if (string.Compare(_sheetName, "SkillTable", true) == 0)
            skillTable = new SkillTable(_data);
        else if (string.Compare(_sheetName, "MisstionTable", true) == 0)
            misstionTable = new MisstionTable(_data);
        else if (string.Compare(_sheetName, "ItemTable", true) == 0)
            itemTable = new ItemTable(_data);
        else if (string.Compare(_sheetName, "PontencyTable", true) == 0)
            pontencyTable = new PontencyTable(_data);
        else if (string.Compare(_sheetName, "UpStatTable", true) == 0)
            upstatTable = new UpStatTable(_data);
        else if (string.Compare(_sheetName, "EtcTable", true) == 0)
            etcTable = new EtcTable(_data);
    }

    /// <summary>
    /// Returns a single entry that routes every sheet of the one workbook through Load_xls and
    /// saves with Save_xls.
    /// </summary>
    public List<TableXlsData> GetTableXlsData()
    {
        List<TableXlsData> _data = new List<TableXlsData>();

        _data.Add(new TableXlsData("/../data.xlsx", Load_xls, Save_xls));

        return _data;
    }
}
