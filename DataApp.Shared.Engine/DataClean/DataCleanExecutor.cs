using System;
using System.Collections.Generic;
using System.Linq;
using DataApp.Shared.Engine.DataClean.Monitor;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Shared;
using DataApp.Shared.Engine.DataCleanContext;
using DataApp.Shared.Engine.DataCleanContext.Specific;
using DataApp.Shared.Engine.Exchange.Stage;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;

namespace DataApp.Shared.Engine.DataClean
{
    /// <summary>
    /// Applies Cleaners to rows. Initialise takes the source schema and gives the output schema
    /// (the source columns, then the columns split rules add); ProcessRow then changes a row of
    /// that schema in place: each enabled cell rule, Cleaner by Cleaner in order, on each of its
    /// columns of the rows its selector picks. An editor drives it through a DataStage and
    /// ProcessorContext instead (Initialise(context), then Execute*Actions per row), and a
    /// change monitor hears of each column added and cell changed.
    /// </summary>
    public class DataCleanExecutor
    {
        private sealed class SplitTarget
        {
            public RuleOperationCell_Base Rule;
            public DataColumn Source;
            public DataColumn[] Targets;
        }

        private readonly List<DataCleanRules> _cleaners;
        private readonly Random _random = new Random();
        private StageColumnCollection _schema;
        private Int32 _sourceColumnCount;
        private Dictionary<String, DataColumn> _columnsByName;
        private List<SplitTarget> _splits;
        private Dictionary<Guid, RuleSelectionRow_Base> _selectors;
        private Int64 _rowNumber;
        private IChangeMonitor _monitor;

        public DataCleanExecutor(params DataCleanRules[] cleaners)
        {
            _cleaners = (cleaners ?? new DataCleanRules[0]).Where(c => c != null).ToList();
        }

        public IReadOnlyList<DataCleanRules> Cleaners => _cleaners;

        public StageColumnCollection OutputColumns => _schema;

        /// <summary>Builds the output schema from the source schema; call once before the rows.</summary>
        public StageColumnCollection Initialise(StageColumnCollection sourceSchema)
        {
            StageColumnCollection schema = new StageColumnCollection();
            schema.AddShadowCopy(sourceSchema);
            InitialiseSchema(schema, null);
            return schema;
        }

        /// <summary>
        /// Starts cleaning a stage: the split rules' columns are added to the stage's output
        /// columns (which hold the source columns), and reported to the context's monitor.
        /// </summary>
        public void Initialise(ProcessorContext context)
        {
            _monitor = context.Monitor;
            InitialiseSchema(context.Stage.Output.Columns, context.Monitor);
        }

        /// <summary>Column name rules would run here; no rules of that kind are defined.</summary>
        public void ExecuteColumnNameActions(ProcessorContext context)
        {
        }

        /// <summary>Column rules would run here; no rules of that kind are defined.</summary>
        public void ExecuteColumnActions(ProcessorContext context, StageColumns sourceSchema, IDictionary<UInt32, DataColumn> columnMap)
        {
        }

        /// <summary>The row selectors keep no state between rows, so there is nothing to reset.</summary>
        public void ResetRowSelectors()
        {
        }

        /// <summary>Row rules would run here; no rules of that kind are defined.</summary>
        public void ExecuteRowActions(ProcessorContext context)
        {
        }

        /// <summary>Cleans every row the stage holds for the current source row.</summary>
        public void ExecuteCellActions(ProcessorContext context)
        {
            foreach (StageRow row in context.Stage.Output.Rows)
            {
                ProcessRow(row);
            }
        }

        public void Finalize(ProcessorContext context)
        {
            _monitor = null;
        }

        /// <summary>The Cleaners' row selector of that ID, if any.</summary>
        public RuleSelectionRow_Base ResolveRowSelector(Guid selectorID)
        {
            return _selectors != null && _selectors.TryGetValue(selectorID, out RuleSelectionRow_Base selector) ? selector : null;
        }

        private void InitialiseSchema(StageColumnCollection schema, IChangeMonitor monitor)
        {
            _schema = schema;
            _sourceColumnCount = _schema.Count;
            _columnsByName = new Dictionary<String, DataColumn>(StringComparer.OrdinalIgnoreCase);
            foreach (DataColumn column in _schema)
            {
                _columnsByName.TryAdd(column.Name, column);
            }

            _selectors = new Dictionary<Guid, RuleSelectionRow_Base>();
            _splits = new List<SplitTarget>();
            foreach (DataCleanRules cleaner in _cleaners)
            {
                foreach (RuleSelectionRow_Base selector in cleaner.RowSelectors.Where(s => s.ID.HasValue))
                {
                    _selectors[selector.ID.Value] = selector;
                }
                foreach (RuleOperationCell_Base rule in cleaner.CellOperators.Where(r => r.Enabled))
                {
                    for (Int32 i = 0; i < _sourceColumnCount; i++)
                    {
                        DataColumn source = _schema[i];
                        List<String> names = rule.SplitColumnNames(source.Name).ToList();
                        if (names.Count > 0 && rule.AppliesTo(source.Name))
                        {
                            DataColumn[] targets = names.Select(n => _schema.Add(n, null)).ToArray();
                            foreach (DataColumn target in targets)
                            {
                                monitor?.ColumnChanged(target.ID, rule.ID);
                            }
                            _splits.Add(new SplitTarget { Rule = rule, Source = source, Targets = targets });
                        }
                    }
                }
            }
            _rowNumber = 0;
        }

        /// <summary>
        /// The group a row is written to: the name of the first group selector (or of the one
        /// selector given) that picks it; "" when none does.
        /// </summary>
        public String GroupName(StageRow row, Guid? selectorID = null)
        {
            foreach (DataCleanRules cleaner in _cleaners)
            {
                foreach (RuleSelectionRow_Base selector in cleaner.RowSelectors.Where(s => s.Enabled && s.SetGroupName && (!selectorID.HasValue || s.ID == selectorID)))
                {
                    if (selector.IsSelected(name => CellOf(row, name), SourceColumnNames()))
                    {
                        return selector.GroupName ?? String.Empty;
                    }
                }
            }
            return String.Empty;
        }

        /// <summary>Cleans a row of the output schema in place.</summary>
        public void ProcessRow(StageRow row)
        {
            _rowNumber++;
            foreach (DataCleanRules cleaner in _cleaners)
            {
                foreach (RuleOperationCell_Base rule in cleaner.CellOperators.Where(r => r.Enabled))
                {
                    if (!IsRowSelected(rule.RowSelectorID, row))
                    {
                        continue;
                    }
                    for (Int32 i = 0; i < _sourceColumnCount; i++)
                    {
                        DataColumn column = _schema[i];
                        if (!rule.AppliesTo(column.Name))
                        {
                            continue;
                        }
                        String value = row[column] ?? String.Empty;
                        SplitTarget split = _splits.FirstOrDefault(s => ReferenceEquals(s.Rule, rule) && ReferenceEquals(s.Source, column));
                        if (split != null)
                        {
                            String[] parts = rule.Split(value) ?? new String[0];
                            for (Int32 p = 0; p < split.Targets.Length; p++)
                            {
                                row[split.Targets[p]] = p < parts.Length ? parts[p] : String.Empty;
                                if (!String.IsNullOrEmpty(row[split.Targets[p]]))
                                {
                                    _monitor?.CellChanged(split.Targets[p].ID, (UInt64)row.ID, rule.ID);
                                }
                            }
                        }
                        String result = rule.Process(value, new CellContext(_rowNumber, column.Name, name => CellOf(row, name), _random));
                        if (!String.Equals(result, value, StringComparison.Ordinal))
                        {
                            _monitor?.CellChanged(column.ID, (UInt64)row.ID, rule.ID);
                        }
                        row[column] = result;
                    }
                }
            }
        }

        private Boolean IsRowSelected(Guid? selectorID, StageRow row)
        {
            if (!selectorID.HasValue || !_selectors.TryGetValue(selectorID.Value, out RuleSelectionRow_Base selector) || !selector.Enabled)
            {
                return true;
            }
            return selector.IsSelected(name => CellOf(row, name), SourceColumnNames());
        }

        private IEnumerable<String> SourceColumnNames()
        {
            for (Int32 i = 0; i < _sourceColumnCount; i++)
            {
                yield return _schema[i].Name;
            }
        }

        private String CellOf(StageRow row, String columnName)
        {
            return _columnsByName.TryGetValue(columnName ?? String.Empty, out DataColumn column) ? row[column] : null;
        }
    }
}
