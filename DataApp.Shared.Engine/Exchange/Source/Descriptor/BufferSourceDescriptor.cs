/*
 * Describes a table held in memory as a source item. It has no location, so its ID is just
 * "Buffer", and reading it produces a SourceBuffer over the container's table.
 */
using System;
using DataApp.Shared.Engine.Exchange.Source.Instance.Container;
using DataApp.Shared.Engine.Exchange.Source.Instance.Profile;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataApp.Shared.Engine.Exchange.Source.Shared;
using WelmeLio.Core.Architecture.Logging.Interface;

namespace DataApp.Shared.Engine.Exchange.Source.Descriptor
{
    /// <summary>A table in memory as a source.</summary>
    public class BufferSourceDescriptor : SourceDescriptorBase
    {
        public const String BUFFER_NAME = "Buffer";

        private readonly BufferSourceInstance _instance;

        /// <summary>
        /// The location passed to the base is null, so ID and ToString both give BUFFER_NAME.
        /// OpenStream throws here, because this container is not an ISourceStreamContainer.
        /// </summary>
        public BufferSourceDescriptor(BufferTableSourceContainer container, BufferSourceInstance instance)
            : base(container, null, BUFFER_NAME)
        {
            _instance = instance;
        }

        public BufferSourceInstance Instance => _instance;

        public override ISourceInstanceDescriptor GetInstance() => _instance;

        /// <summary>
        /// The cast holds because the constructor only accepts a BufferTableSourceContainer.
        /// logTarget is not used.
        /// </summary>
        public override ISource CreateSource(ILogTarget logTarget)
        {
            return new SourceBuffer(((BufferTableSourceContainer)Container).BufferTable);
        }
    }
}
