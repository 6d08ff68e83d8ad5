using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using MiniExcelLibs;
using UnityEngine;

// Editor tool: each workbook TableMgr names is read sheet by sheet (header row = keys) into its tables, then saved as Resources/Table/*.bytes.
public static class TableTool
{
	public static void Main()
	{
		foreach (TableXlsData xls in XcSingleton<TableMgr>.Instance.GetTableXlsData())
		{
			string path = Application.dataPath + xls.xlsPath;
			foreach (string sheet in MiniExcel.GetSheetNames(path))
				xls.load(sheet, ReadSheet(path, sheet));
			xls.save();
		}
	}

	public static List<Dictionary<string, string>> ReadSheet(string _path, string _sheet)
	{
		// Blank cells are dropped, so a missing value means the key is absent, never null; rows
		// with every cell blank are skipped. Invariant culture keeps 1.5 as "1.5" on any editor
		// locale.
		return MiniExcel.Query(_path, useHeaderRow: true, sheetName: _sheet)
			.Select(row => ((IDictionary<string, object>)row).Where(cell => cell.Value != null)
				.ToDictionary(cell => cell.Key, cell => Convert.ToString(cell.Value, CultureInfo.InvariantCulture)))
			.Where(row => row.Count > 0)
			.ToList();
	}
}
