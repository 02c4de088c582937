/*
 * Describes a delimited text item. Reading it produces a SourceCSV, which opens the stream only
 * when OpenSchema is called.
 */
using System;
using DataApp.Shared.Engine.Exchange.Source.Instance.Profile;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataApp.Shared.Engine.Exchange.Source.Shared;
using WelmeLio.Core.Architecture.Logging.Interface;

namespace DataApp.Shared.Engine.Exchange.Source.Descriptor
{
    /// <summary>A delimited text item (CSV and the like).</summary>
    public class CSVSourceDescriptor : TextSourceDescriptor
    {
        public CSVSourceDescriptor(ISourceContainerDescriptor container, CSVSourceInstance instance, String location, String name)
            : base(container, instance, location, name)
        {
        }

        /// <summary>
        /// The cast holds because the constructor only accepts a CSVSourceInstance.
        /// </summary>
        public CSVSourceInstance Instance => (CSVSourceInstance)TextInstance;

        /// <summary>
        /// SourceCSV receives this descriptor itself and uses it to open the stream and to peek at
        /// the first line.
        /// </summary>
        public override ISource CreateSource(ILogTarget logTarget)
        {
            return new SourceCSV(this);
        }
    }
}
