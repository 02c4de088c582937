/*
 * Describes a database table output and builds its writer, passing the SQL container, the table
 * profile, the table name and the cleaned group name to TargetSQLTable. The Location is kept by
 * the base but is not handed to the writer.
 */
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
    public class SQLTableTargetDescriptor : TargetDescriptorBase<SQLTableTargetInstance>
    {
        public SQLTableTargetDescriptor(SQLTargetContainer container, SQLTableTargetInstance profile, String location, String name)
            : base(container, profile, location, name)
        {
        }

        public override ITarget CreateTarget(String groupName, NameValueBagObject valueBag, ILogTarget logTarget)
        {
            // The cast expects Container to be the SQLTargetContainer given to the constructor.
            // CleanGroupName turns characters that are invalid in file names into '_' and trims
            // the result, so a null group becomes "" and the writer uses the bare table name.
            return new TargetSQLTable((SQLTargetContainer)Container, Profile, Name, CleanGroupName(groupName), valueBag, logTarget);
        }
    }
}
