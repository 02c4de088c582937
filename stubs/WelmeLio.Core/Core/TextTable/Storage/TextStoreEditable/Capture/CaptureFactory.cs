// Replacement for the framework's undo capture settings (WelmeLio.Core); called members only.
namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.Capture
{
    /// <summary>
    /// Where undo captures of the editable tables are kept: the application sets the folder at start
    /// and its undo clean-up clears old sessions under it.
    /// </summary>
    public static class CaptureFactory
    {
        public static string CapturePathRoot { get; set; }
    }
}
