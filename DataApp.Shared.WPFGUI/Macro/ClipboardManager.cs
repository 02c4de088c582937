using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Windows;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;

namespace DataApp.Shared.WPFGUI.Macro
{
    /// <summary>
    /// Keeps track of whether the system clipboard holds data the programs can paste. The check is
    /// made when a window is activated (the clipboard may have changed while another program had
    /// focus) and its answer is kept for the paste commands.
    /// </summary>
    public static class ClipboardManager
    {
        private static bool s_haveClipboardData;

        /// <summary>
        /// The folder where copied cell blocks are kept between copy and paste.
        /// </summary>
        public static string TempDataPath { get; set; }

        /// <summary>
        /// Reads the clipboard: it holds data to paste when it holds text (which includes CSV).
        /// A clipboard that another program holds open counts as empty.
        /// </summary>
        public static void CheckClipboardData()
        {
            try
            {
                s_haveClipboardData = Clipboard.ContainsText() || Clipboard.ContainsData(DataFormats.CommaSeparatedValue);
            }
            catch (Exception)
            {
                s_haveClipboardData = false;
            }
        }

        /// <summary>
        /// The answer of the last CheckClipboardData.
        /// </summary>
        public static bool HaveClipboardData()
        {
            return s_haveClipboardData;
        }

        /// <summary>
        /// Keeps a copied cell block in a file (names, shape and values as JSON) and returns the
        /// file's path, which the copy puts on the clipboard as "TextStoreEditable.CellBlock".
        /// </summary>
        public static string SaveCellBlock(CellBlock cellBlock)
        {
            string folder = string.IsNullOrEmpty(TempDataPath) ? Path.GetTempPath() : TempDataPath;
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, "CellBlock.json");
            StoredBlock stored = new StoredBlock()
            {
                Shape = cellBlock.BlockShape,
                Columns = cellBlock.Columns.Select(column => column.Name).ToArray(),
                Rows = Enumerable.Range(0, cellBlock.Rows.Count).Select(row => cellBlock.GetRowData(row)).ToArray()
            };
            File.WriteAllText(path, JsonSerializer.Serialize(stored));
            return path;
        }

        /// <summary>
        /// The path of the cell block file the clipboard names, or null when the clipboard holds
        /// none (or the file is gone).
        /// </summary>
        public static string GetCellBlockPath()
        {
            try
            {
                string path = Clipboard.GetData("TextStoreEditable.CellBlock") as string;
                return !string.IsNullOrEmpty(path) && File.Exists(path) ? path : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>The cell block kept by SaveCellBlock; null when the file can't be read.</summary>
        public static CellBlock LoadCellBlock(string path)
        {
            try
            {
                StoredBlock stored = JsonSerializer.Deserialize<StoredBlock>(File.ReadAllText(path));
                CellBlock block = new CellBlock();
                foreach (string name in stored.Columns)
                {
                    block.AddColumn(name);
                }
                foreach (string[] row in stored.Rows)
                {
                    block.AddRow(row);
                }
                block.UpdateShape(stored.Shape);
                return block;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private class StoredBlock
        {
            public CellBlock.Shape Shape { get; set; }
            public string[] Columns { get; set; }
            public string[][] Rows { get; set; }
        }
    }
}
