using System;
using DataApp.Shared.Engine.Exchange.Target.Instance.Container;
using DataApp.Shared.Engine.Exchange.Target.Instance.Target;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using DataApp.Shared.Engine.Exchange.Target.TableConsumer;
using WelmeLio.Core.Architecture.Logging.Interface;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;

namespace DataApp.Shared.Engine.Exchange.Target.Descriptor
{
    /// <summary>A database table output (Location is the database, Name the table; a group is written to "table_group").</summary>
    public class SQLTableTargetDescriptor : TargetDescriptorBase
    {
        private readonly SQLTableTargetInstance _profile;

        public SQLTableTargetDescriptor(SQLTargetContainer container, SQLTableTargetInstance profile, String location, String name)
            : base(container, location, name)
        {
            _profile = profile;
        }

        public SQLTableTargetInstance Profile => _profile;

        public override ITargetInstanceDescriptor GetProfile() => _profile;

        public override ITarget CreateTarget(String groupName, NameValueBagObject valueBag, ILogTarget logTarget)
        {
            return new TargetSQLTable((SQLTargetContainer)Container, _profile, Name, CleanGroupName(groupName), valueBag, logTarget);
        }
    }
}
