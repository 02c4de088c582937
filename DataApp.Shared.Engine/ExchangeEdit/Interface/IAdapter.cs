namespace DataApp.Shared.Engine.ExchangeEdit.Interface
{
    /// <summary>
    /// A format bound to a container: makes the reader or the writer for it.
    /// </summary>
    public interface IAdapter
    {
        IConfiguration Configuration { get; }

        ISource CreateSource();

        ITarget CreateTarget();
    }
}
