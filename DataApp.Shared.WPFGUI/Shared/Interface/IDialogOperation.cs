namespace DataApp.Shared.WPFGUI.Shared.Interface
{
    /// <summary>
    /// The model of a dialog that a Close command ends: its parameter (such as "Import") names
    /// the operation to complete, anything else cancels.
    /// </summary>
    public interface IDialogOperation
    {
        bool? CompleteOperation(string parameter);

        bool CanCompleteOperation(string parameter);
    }
}
