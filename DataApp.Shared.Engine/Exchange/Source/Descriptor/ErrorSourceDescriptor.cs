using System;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using WelmeLio.Core.Architecture.Logging.Interface;

namespace DataApp.Shared.Engine.Exchange.Source.Descriptor
{
    /// <summary>
    /// A source that could not be listed (e.g. a missing directory or a refused connection): it
    /// carries the error, and reading it throws that error.
    /// </summary>
    public class ErrorSourceDescriptor : SourceDescriptorBase
    {
        public ErrorSourceDescriptor(ISourceContainerDescriptor container, String location, String name, Exception error)
            : base(container, location, name)
        {
            Error = error;
        }

        public Exception Error { get; }

        public override ISourceInstanceDescriptor GetInstance() => null;

        public override ISource CreateSource(ILogTarget logTarget)
        {
            throw new InvalidOperationException(Error.Message, Error);
        }
    }
}
