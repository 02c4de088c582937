namespace DataApp.Shared.WPFGUI.EditorDataCleaner.CommandBind
{
    /// <summary>
    /// Where a cleaner command runs its cleaner: over all the data, or as the cleaner itself says.
    /// </summary>
    public enum CommandScope
    {
        All,
        Customized
    }
}
