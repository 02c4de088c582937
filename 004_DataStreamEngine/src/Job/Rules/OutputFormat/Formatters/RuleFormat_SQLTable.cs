/*
 * Maps an SQL table format onto an SQL table target: it picks the table name, turns the
 * missing-table and existing-table choices into flags on an SQLTableTargetInstance, and builds a
 * descriptor only for an SQL Server output's container. Unlike the text formats it derives
 * directly from RuleFormat_Base, has an empty file extension, and its defaults constructor applies
 * none of the program's values.
 */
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

        /// <summary>What happens when the output's table does not exist.</summary>
        public enum TableMissingAction
        {
            /// <summary>
            /// Create sets CreateMissingTable; Fail leaves it false.
            /// </summary>
            Create,
            Fail
        }

        /// <summary>What happens when the output's table exists already.</summary>
        public enum TableExistsAction
        {
            /// <summary>
            /// Append, the default, sets none of the three existing-table flags; each other value
            /// sets exactly one of them.
            /// </summary>
            Append,
            Clear,
            Replace,
            Fail
        }

        private String _tableName;

        public String TableName
        {
            get => _tableName;
            set => SetProperty(ref _tableName, value);
        }

        public TableMissingAction MissingAction { get; set; } = TableMissingAction.Create;

        public TableExistsAction ExistsAction { get; set; } = TableExistsAction.Append;

        public override String FileExtension => String.Empty;

        public override String TargetName(ProcessorContext context, String sourceName)
        {
            // With no TableName, source "in/orders.csv" gives "orders"; a TableName of "T_<%Run%>"
            // with Run set to "5" gives "T_5". The source's name is used without variable
            // expansion.
            return String.IsNullOrWhiteSpace(TableName) ? Path.GetFileNameWithoutExtension(sourceName) : context.ExpandVariables(TableName);
        }

        /// <summary>The target profile of the missing and existing table actions.</summary>
        internal static SQLTableTargetInstance CreateInstance(Guid? profileID, TableMissingAction missingAction, TableExistsAction existsAction)
        {
            // ProfileID is whatever the caller passes; the instance overload below passes the
            // rule's own ID.
            return new SQLTableTargetInstance
            {
                ProfileID = profileID,
                CreateMissingTable = missingAction == TableMissingAction.Create,
                ClearTable = existsAction == TableExistsAction.Clear,
                ReplaceTable = existsAction == TableExistsAction.Replace,
                FailIfExists = existsAction == TableExistsAction.Fail
            };
        }

        private SQLTableTargetInstance CreateInstance()
        {
            return CreateInstance(ID, MissingAction, ExistsAction);
        }

        public override ITargetDescriptor CreateDescriptor(ProcessorContext context, ITargetContainerDescriptor container, String location, String name)
        {
            // Any other kind of container, such as a directory output, is rejected here with
            // NotSupportedException.
            if (container is not SQLTargetContainer sqlContainer)
            {
                throw new NotSupportedException("An SQL table format needs an SQL Server output");
            }
            return Split(new SQLTableTargetDescriptor(sqlContainer, CreateInstance(), location, name));
        }
    }
}
