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
        private readonly CSVSourceInstance _instance;

        public CSVSourceDescriptor(ISourceContainerDescriptor container, CSVSourceInstance instance, String location, String name)
            : base(container, location, name)
        {
            _instance = instance;
        }

        public CSVSourceInstance Instance => _instance;

        public override ISourceInstanceDescriptor GetInstance() => _instance;

        protected override TextSourceInstance TextInstance => _instance;

        public override ISource CreateSource(ILogTarget logTarget)
        {
            return new SourceCSV(this);
        }
    }
}
