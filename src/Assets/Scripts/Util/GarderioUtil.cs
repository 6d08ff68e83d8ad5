using System.IO;
using UnityEngine;

public class GarderioUtil
{
    public delegate void ReadDelegate(BinaryReader br);
    public delegate void WriteDelegate(BinaryWriter bw);

    /// <summary>
    /// Feeds the bytes of Resources/<_name>.bytes to _reader. False when there is no such resource.
    /// </summary>
    public static bool ReadResFile(string _name, ReadDelegate _reader)
    {
        // Resources.Load takes the path under a Resources folder without the ".bytes" extension.
        // For example, "Table/Item" loads Resources/Table/Item.bytes.
        TextAsset asset = Resources.Load<TextAsset>(_name);
        if (null == asset)
        {
            Debug.LogError("GarderioUtil::ReadResFile()[ null == TextAsset ] : " + _name);
            return false;
        }

        using (MemoryStream ms = new MemoryStream(asset.bytes))
        using (BinaryReader br = new BinaryReader(ms))
        {
            // The streams are disposed as soon as _reader returns, so _reader must finish all
            // reading before it returns.
            _reader(br);
        }
        return true;
    }

    /// <summary>
    /// Writes Assets/Resources/<_name>.bytes with _writer (the table tool's output).
    /// </summary>
    public static void WriteResFile(string _name, WriteDelegate _writer)
    {
        // Application.dataPath is the Assets folder only in the editor, so this writes into the
        // project.
        string path = Application.dataPath + "/Resources/" + _name + ".bytes";
        // Creates any subfolders in _name, such as "Table/Item".
        Directory.CreateDirectory(Path.GetDirectoryName(path));

        // FileMode.Create replaces an existing file, so stale bytes never remain past the new end.
        using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write))
        using (BinaryWriter bw = new BinaryWriter(fs))
        {
            _writer(bw);
        }
    }
}
