using System.Globalization;

using DataApp.Shared.Engine.ExchangeEdit.Interface;

using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace DataApp.Shared.Engine.ExchangeEdit.Target
{
    /// <summary>
    /// Hands a table to Excel: the rows are written to an Excel XML workbook of one sheet ("Sheet1")
    /// in the temp folder, which is opened once the export succeeds (see TargetExcelMulti).
    /// </summary>
    public class TargetExcel : TargetExcelMulti, ITarget
    {
        public TargetExcel(NameValueBagObject settings, CultureInfo region)
            : base(region)
        {
        }

        public void Open(IColumnCollection columns)
        {
            Open();
            OpenSheet("Sheet1", columns);
        }

        public void Close(IColumnCollection columns, bool success)
        {
            Close(success);
        }
    }
}
