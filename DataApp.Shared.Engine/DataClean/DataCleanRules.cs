using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using DataApp.Shared.Engine.DataClean.Events;
using DataApp.Shared.Engine.DataClean.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Shared;

namespace DataApp.Shared.Engine.DataClean
{
    /// <summary>
    /// A Cleaner: the row selectors and cell rules applied to every row a Job reads. Saved as a
    /// ".dataclean" file (JSON, each rule tagged by its "$rule" code), or embedded in a Job.
    /// </summary>
    public class DataCleanRules
    {
        public const String FILE_EXTENSION = ".dataclean";

        private static readonly JsonSerializerOptions SerializerOptions = new JsonSerializerOptions
        {
            WriteIndented = true,
            AllowOutOfOrderMetadataProperties = true,
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
            Converters = { new JsonStringEnumConverter() }
        };

        private Int32 _changeCount;

        public String Name { get; set; } = "Cleaner";

        public List<RuleSelectionRow_Base> RowSelectors { get; set; } = new List<RuleSelectionRow_Base>();

        public List<RuleOperationCell_Base> CellOperators { get; set; } = new List<RuleOperationCell_Base>();

        /// <summary>Rules on whole columns (none of this kind are defined yet).</summary>
        [JsonIgnore]
        public List<CleanRule_Base> ColumnOperators { get; } = new List<CleanRule_Base>();

        /// <summary>Rules on whole rows (none of this kind are defined yet).</summary>
        [JsonIgnore]
        public List<CleanRule_Base> RowOperators { get; } = new List<CleanRule_Base>();

        /// <summary>The file it was read from or saved to (null for a new or embedded Cleaner).</summary>
        [JsonIgnore]
        public String FileName { get; private set; }

        [JsonIgnore]
        public Boolean UndoEnabled { get; set; }

        [JsonIgnore]
        public Int32 ChangeCount => _changeCount;

        public Boolean HasChanged()
        {
            return _changeCount > 0;
        }

        [JsonIgnore]
        public Boolean CanAutoSave => FileName != null;

        public event EventHandler<CleanerChangeEventArgs> CleanerChanged;

        public static DataCleanRules CreateNew(Boolean undoEnabled)
        {
            return new DataCleanRules { UndoEnabled = undoEnabled };
        }

        public static DataCleanRules FromFile(String fileName)
        {
            DataCleanRules rules = FromJson(File.ReadAllText(fileName));
            rules.FileName = Path.GetFullPath(fileName);
            return rules;
        }

        public static DataCleanRules FromJson(String json)
        {
            return JsonSerializer.Deserialize<DataCleanRules>(json, SerializerOptions) ?? new DataCleanRules();
        }

        public String ToJson()
        {
            return JsonSerializer.Serialize(this, SerializerOptions);
        }

        public void Save()
        {
            SaveAs(FileName);
        }

        public void SaveAs(String fileName)
        {
            File.WriteAllText(fileName, ToJson());
            FileName = Path.GetFullPath(fileName);
            ResetChanges();
        }

        /// <summary>Records a change made to the rules (by an editor); rule is the rule changed, if one.</summary>
        public void MarkChanged(CleanRule_Base rule = null)
        {
            _changeCount++;
            CleanerChanged?.Invoke(this, new CleanerChangeEventArgs(rule));
        }

        public void ResetChanges()
        {
            _changeCount = 0;
        }

        public DataCleanRules Clone()
        {
            DataCleanRules copy = FromJson(ToJson());
            copy.FileName = FileName;
            return copy;
        }

        public DataCleanExecutor CreateExecutor()
        {
            return new DataCleanExecutor(this);
        }
    }
}
