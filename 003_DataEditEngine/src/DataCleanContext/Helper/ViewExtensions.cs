using DataEdit.Engine.DataCleanContext.Interface;
using DataEdit.Engine.DataCleanContext.Specific;
using System.Linq;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;


namespace DataEdit.Engine.DataCleanContext.Helper
{
    public static class ViewExtensions
    {
        /// <summary>
        /// The returned source reads from and writes to this view directly.
        /// </summary>
        static public ICleanSource CreateSource(this View view)
        {
            return new CleanSource(view);
        }

        /// <summary>
        /// The returned source covers the view's rows from topRow to bottomRow and writes to them directly.
        /// </summary>
        static public ICleanSource CreateSource(this View view, int topRow, int bottomRow)
        {
            return new CleanSource(new ViewManual(view.Source, Enumerable.Range(topRow, bottomRow - topRow + 1).Select(row => view.Rows[row])));
        }
    }
}
