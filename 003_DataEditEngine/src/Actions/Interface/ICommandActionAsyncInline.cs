namespace DataEdit.Engine.Actions.Interface
{
    /// <summary>
    /// Marks an async command whose background part is short enough to run inline, without a
    /// progress window.
    /// </summary>
    public interface ICommandActionAsyncInline : ICommandActionAsync
    {
    }
}
