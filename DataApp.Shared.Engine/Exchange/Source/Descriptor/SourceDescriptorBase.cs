/*
 * Holds what every source descriptor shares: container, location and name, plus the ID built from
 * them. It forwards the untyped Instance to GetInstance so that subclasses can expose a typed
 * Instance. OpenStream reads the item's bytes only when the container is a stream container.
 */
using System;
using System.IO;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using WelmeLio.Core.Architecture.Logging.Interface;

namespace DataApp.Shared.Engine.Exchange.Source.Descriptor
{
    /// <summary>What every source descriptor shares: its container, location and name.</summary>
    public abstract class SourceDescriptorBase : ISourceDescriptor
    {
        protected SourceDescriptorBase(ISourceContainerDescriptor container, String location, String name)
        {
            Container = container;
            Location = location;
            Name = name;
        }

        /// <summary>
        /// Example: Location "in" and Name "a.csv" give "in|a.csv". A null or empty Location gives
        /// just "a.csv".
        /// </summary>
        public String ID => String.IsNullOrEmpty(Location) ? Name : Location + "|" + Name;

        public String Name { get; }

        public String Location { get; }

        public ISourceContainerDescriptor Container { get; }

        /// <summary>
        /// Implemented explicitly so that a subclass's own Instance property, with its narrower
        /// type, does not conflict with it.
        /// </summary>
        ISourceInstanceDescriptor ISourceDescriptor.Instance => GetInstance();

        /// <summary>The profile; each descriptor also has a typed Instance.</summary>
        public abstract ISourceInstanceDescriptor GetInstance();

        public abstract ISource CreateSource(ILogTarget logTarget);

        /// <summary>Opens the item's bytes through its container.</summary>
        public Stream OpenStream()
        {
            // Only stream containers, such as directories, can supply bytes.
            if (Container is ISourceStreamContainer streamContainer)
            {
                return streamContainer.OpenStream(this);
            }
            // SQL and in-memory containers end up here.
            throw new NotSupportedException(String.Format("'{0}' can not be read as text", Name));
        }

        public override String ToString()
        {
            return ID;
        }
    }
}
