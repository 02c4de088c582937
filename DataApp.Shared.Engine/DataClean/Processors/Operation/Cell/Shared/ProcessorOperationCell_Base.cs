using System;
using System.Text.RegularExpressions;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;
using DataApp.Shared.Engine.DataCleanContext.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;

namespace DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Shared
{
    /// <summary>
    /// Runs a cell rule on single values (as an editor applies or searches with one rule): the
    /// rule's new value for a cell, and whether the rule would change it.
    /// </summary>
    public class ProcessorOperationCell_Base
    {
        private readonly Random _random = new Random();

        public ProcessorOperationCell_Base(RuleOperationCell_Base rule)
        {
            Rule = rule;
        }

        public RuleOperationCell_Base Rule { get; }

        public virtual void Initialise(IProcessorContext context)
        {
        }

        public virtual void Finalize(IProcessorContext context)
        {
        }

        /// <summary>The rule's value for the cell (the value unchanged when the rule does not apply to the column).</summary>
        public virtual String ProcessValue(IProcessorContext context, IColumnEx column, ITextRow row, String value)
        {
            value ??= String.Empty;
            if (!Rule.Enabled || !Rule.AppliesTo(column.Name))
            {
                return value;
            }
            CellContext cellContext = new CellContext(context.Index + 1, column.Name, name => CellOf(context, row, name), _random);
            return Rule.Process(value, cellContext);
        }

        /// <summary>What the rule finds in a cell's text, to highlight (null when it finds nothing).</summary>
        public virtual Regex GetMatchExpression()
        {
            return Rule.CreateMatchExpression();
        }

        /// <summary>Whether the rule changes the cell.</summary>
        public virtual Boolean IsMatch(IProcessorContext context, IColumnEx column, ITextRow row, String value)
        {
            return !String.Equals(ProcessValue(context, column, row, value), value ?? String.Empty, StringComparison.Ordinal);
        }

        private static String CellOf(IProcessorContext context, ITextRow row, String name)
        {
            if (row == null || context.OutputColumns == null)
            {
                return null;
            }
            DataColumn column = context.OutputColumns.FindName(name);
            return column == null ? null : row[column];
        }
    }
}
