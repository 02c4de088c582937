namespace DataApp.Shared.Engine.Exchange.Source.Interface
{
    /// <summary>A source whose item is text, which can be read as it stands (for preview).</summary>
    public interface ISourceDescriptorText : ISourceDescriptor
    {
        ITextReader CreateReader();
    }
}
