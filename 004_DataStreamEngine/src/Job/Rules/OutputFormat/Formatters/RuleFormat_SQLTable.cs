using System;
using DataApp.Shared.Engine.Exchange.Target.Descriptor;
using DataApp.Shared.Engine.Exchange.Target.Instance.Target;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using DataStream.Engine.Job.Rules.OutputFormat.Shared;
using System.IO;
using DataApp.Shared.Engine.Exchange.Target.Instance.Container;
using DataStream.Engine.Job.Rules.Model;

namespace DataStream.Engine.Job.Rules.OutputFormat.Formatters
{
    /// <summary>Writes each source to a table of an SQL Server output: TableName, or the source's name without extension.</summary>
    public class RuleFormat_SQLTable : RuleFormat_Base
    {
        public RuleFormat_SQLTable()
        {
        }

        /// <summary>A new rule with the program's default settings.</summary>
        public RuleFormat_SQLTable(JobDefaultValues defaultValues)
            : this()
        {
        }

        public String TableName { get; set; }

        public Boolean ClearTable { get; set; }

        public override String FileExtension => String.Empty;

        public override String TargetName(ProcessorContext context, String sourceName)
        {
            return String.IsNullOrWhiteSpace(TableName) ? Path.GetFileNameWithoutExtension(sourceName) : context.ExpandVariables(TableName);
        }

        public override ITargetDescriptor CreateDescriptor(ProcessorContext context, ITargetContainerDescriptor container, String location, String name)
        {
            if (container is not SQLTargetContainer sqlContainer)
            {
                throw new NotSupportedException("An SQL table format needs an SQL Server output");
            }
            return Split(new SQLTableTargetDescriptor(sqlContainer, new SQLTableTargetInstance { ProfileID = ID, ClearTable = ClearTable }, location, name));
        }
    }
}
