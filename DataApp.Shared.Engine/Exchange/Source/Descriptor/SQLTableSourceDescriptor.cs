/*
 * Describes one database table. ID becomes "database|table", and reading it produces a
 * SourceSQLTable built from the container and the table name.
 */
using System;
using DataApp.Shared.Engine.Exchange.Source.Instance.Container;
using DataApp.Shared.Engine.Exchange.Source.Instance.Profile;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataApp.Shared.Engine.Exchange.Source.Shared;
using WelmeLio.Core.Architecture.Logging.Interface;

namespace DataApp.Shared.Engine.Exchange.Source.Descriptor
{
    /// <summary>A database table (Location is the database, Name the table).</summary>
    public class SQLTableSourceDescriptor : SourceDescriptorBase
    {
        private readonly SQLTableSourceInstance _instance;

        /// <summary>
        /// Container, instance and location are taken as given. The container must be an
        /// SQLSourceContainer, which CreateSource depends on.
        /// </summary>
        public SQLTableSourceDescriptor(SQLSourceContainer container, SQLTableSourceInstance instance, String location, String name)
            : base(container, location, name)
        {
            _instance = instance;
        }

        public SQLTableSourceInstance Instance => _instance;

        public override ISourceInstanceDescriptor GetInstance() => _instance;

        /// <summary>
        /// Only the container and Name are passed on, so Location is used only for ID. logTarget is
        /// ignored.
        /// </summary>
        public override ISource CreateSource(ILogTarget logTarget)
        {
            return new SourceSQLTable((SQLSourceContainer)Container, Name);
        }
    }
}
