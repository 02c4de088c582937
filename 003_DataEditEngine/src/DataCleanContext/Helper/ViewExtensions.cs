using DataEdit.Engine.DataCleanContext.Interface;
using DataEdit.Engine.DataCleanContext.Specific;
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
    }
}
