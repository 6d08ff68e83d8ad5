using MiniExcelLibs;

public class TableTests : TestGame
{
	static byte[] Write(object _table)
	{
		MemoryStream ms = new MemoryStream();
		using (BinaryWriter bw = new BinaryWriter(ms))
			_table.GetType().GetMethod("WriteDataDelegate").Invoke(_table, new object[] { bw });
		return ms.ToArray();
	}

	// Each sheet of data.xlsx (named as its table class) -> table -> binary -> a fresh table -> the same binary, no row lost;
	// and the shipped Table/<sheet>.bytes is that binary (the table tool was run on the current sheets and enums).
	[Fact]
	public void EverySheetRoundTripsThroughItsBinaryForm()
	{
		string xlsx = Application.dataPath + "/../data.xlsx";
		foreach (string sheet in MiniExcel.GetSheetNames(xlsx))
		{
			List<Dictionary<string, string>> rows = TableTool.ReadSheet(xlsx, sheet);
			// The sheet name must be a class in the game's assembly. Otherwise GetType gives null
			// and CreateInstance throws.
			Type type = typeof(TableMgr).Assembly.GetType(sheet);
			byte[] written = Write(Activator.CreateInstance(type, rows));

			// Built from no rows, so everything it writes back comes from the read.
			object back = Activator.CreateInstance(type, new List<Dictionary<string, string>>());
			type.GetMethod("ReadDataDelegate").Invoke(back, new object[] { new BinaryReader(new MemoryStream(written)) });
			Assert.Equal(written, Write(back));
			// The shipped file must match byte for byte, so a stale table file fails here.
			Assert.Equal(written, File.ReadAllBytes(Application.dataPath + "/Resources/Table/" + sheet + ".bytes"));

			// PontencyTable keeps several rows under one index, so its leading int counts distinct
			// indices. The other tables count rows.
			int count = sheet == "PontencyTable" ? rows.Select(r => r["index"]).Distinct().Count() : rows.Count;
			Assert.True(count > 0 && count == BitConverter.ToInt32(written, 0), sheet);

			// a row that leaves its text cells empty is written too
			Write(Activator.CreateInstance(type, new List<Dictionary<string, string>> { new() { { "index", "1" }, { "type", "STRING" } } }));
		}
	}

	// The shipped Table/*.bytes hold every index the game asks for.
	[Fact]
	public void ShippedTablesHoldWhatTheGameAsksFor()
	{
		TableMgr t = XcSingleton<TableMgr>.Instance;
		t.Load();

		int[] entities = { 1, 2, 3, 4, 5, 6, 100, 101, 102, 103, 104, 105, 50, 500 };
		// The skills of these entities, plus four skills named directly.
		IEnumerable<int> skills = entities.SelectMany(i => t.entityTable.GetRecord(i).skillList).Concat(new[] { 500, 501, 1000, 1001 });
		foreach (int i in skills)
		{
			Assert.True(t.skillTable.GetRecord(i).getActionRecord.attackTime.Count > 0, "skill " + i);
			Assert.NotEmpty(t.pontencyTable.GetRecord(i));
		}

		// a unit's stats grow with its level
		Assert.True(t.entityTable.GetRecord(2).GetStatValue(eSTAT.max_hp, 2) > t.entityTable.GetRecord(2).GetStatValue(eSTAT.max_hp, 1));

		// The maps use exactly the ai values 1, 2 and 3.
		Assert.Equal(new[] { 1, 2, 3 }, t.mapTable.getRecordList.Values.Select(m => m.ai).Distinct().OrderBy(a => a));
		Assert.True(t.mapTable.getRecordList.Count >= 5);
		foreach (eSTAT_KIND kind in Enum.GetValues(typeof(eSTAT_KIND)))
			Assert.True(kind == eSTAT_KIND.NONE || t.upstatTable.GetRecord(kind) != null, kind.ToString());
		// facebook and review are one-time missions; the game has no twitter link
		foreach (eMISSTION_TYPE type in Enum.GetValues(typeof(eMISSTION_TYPE)))
		{
			int level = t.misstionTable.GetMaxLevel(type);
			if (type == eMISSTION_TYPE.NONE || type == eMISSTION_TYPE.twitter) Assert.Equal(0, level);
			else if (type == eMISSTION_TYPE.facebook || type == eMISSTION_TYPE.review) Assert.Equal(1, level);
			else Assert.True(level >= 2, type.ToString());
		}

		// Each pair is an inclusive first and last index.
		int[][] items = { new[] { 1, 23 }, new[] { 100, 133 }, new[] { 200, 258 }, new[] { 300, 305 }, new[] { 400, 409 }, new[] { 500, 524 }, new[] { 600, 609 }, new[] { 700, 710 } };
		foreach (int[] range in items)
			for (int i = range[0]; i <= range[1]; ++i)
				Assert.NotNull(t.itemTable.GetRecord(i));

		// the text indices the code names, then those the records name
		IEnumerable<int> texts = new[] { 7, 8, 10, 11, 12, 18, 21, 22, 23, 24, 25, 26, 27, 28, 29, 30, 31, 32, 33, 34, 35, 36, 37, 38, 40, 41, 50, 51, 52, 53, 57 }
			.Concat(t.mapTable.getRecordList.Values.Select(m => m.nameIdx))
			.Concat(t.upstatTable.getRecordList.Values.Select(u => u.nameIdx))
			.Concat(t.entityTable.getRecordList.Values.SelectMany(e => new[] { e.nameIdx, e.destIdx }))
			.Concat(t.skillTable.getRecordList.Values.SelectMany(s => new[] { s.nameIdx, s.destIdx }))
			.Concat(t.itemTable.getRecordList.Values.SelectMany(s => new[] { s.nameIdx, s.destIdx }))
			.Concat(t.misstionTable.getRecordList.Values.SelectMany(l => l).Select(m => m.destIdx));
		foreach (int i in texts)
			Assert.DoesNotContain("con't find", t.stringTable.GetText(i));
	}
}
