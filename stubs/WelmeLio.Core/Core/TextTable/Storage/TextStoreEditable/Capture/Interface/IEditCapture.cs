// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.Capture.Interface
{
    /// <summary>
    /// The changes made to a table between BeginCapture and EndCapture.
    /// </summary>
    public interface IEditCapture
    {
        /// <summary>Number of recorded changes of any kind.</summary>
        int ChangeCount { get; }

        /// <summary>Number of recorded cell value changes.</summary>
        int CellChangeCount { get; }

        /// <summary>
        /// Undoes the changes (last first) and returns the capture of that undo, whose own
        /// ReverseChanges redoes them.
        /// </summary>
        IEditCapture ReverseChanges();
    }
}
