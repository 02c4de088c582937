/*
 * Holds a Job's variables and its six rule lists. Each list goes through Watch, so every add,
 * remove and move reaches OnContainerChanged. That method attaches or detaches the rule, records
 * an undo step when UndoEnabled, counts the change and raises JobChanged. A rule's setting changes
 * arrive through Rule_PropertyChanged as Change events with no undo step. Undo steps go onto
 * UndoBroker's stack one at a time, or grouped between EnterUndoBatch and ExitUndoBatch, and
 * _applyingUndo keeps a replay from recording new steps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using WelmeLio.Core.ActionUndoStructure;
using WelmeLio.Core.ActionUndoStructure.Interfaces;
using DataStream.Engine.Job.CleanerManagement;
using DataStream.Engine.Job.Constant;
using DataStream.Engine.Job.Events;
using DataStream.Engine.Job.Interface;
using DataStream.Engine.Job.Rules;
using DataStream.Engine.Job.Rules.OutputContainer.Shared;
using DataStream.Engine.Job.Rules.OutputFormat.Shared;
using DataStream.Engine.Job.Rules.OutputLogger.Shared;
using DataStream.Engine.Job.Rules.SourceContainer.Shared;
using DataStream.Engine.Job.Rules.SourceProfile.Shared;

namespace DataStream.Engine.Job
{
    /// <summary>
    /// A Job: its variables and its rules (source containers and profiles, Cleaners, output
    /// containers, formats and loggers). Saved as a ".datajob" file: JSON, each rule tagged by
    /// its "$rule" code; the command line and the GUI read and write the same file.
    /// </summary>
    public class JobRules
    {
        public const String FILE_EXTENSION = ".datajob";

        /// <summary>
        /// Shared by ToJson and FromJson. AllowOutOfOrderMetadataProperties lets a rule's "$rule"
        /// tag be read even when it is not the object's first property. WhenWritingNull leaves null
        /// values, such as an unset ContainerID, out of the file. The converter writes enums by
        /// name.
        /// </summary>
        internal static readonly JsonSerializerOptions SerializerOptions = new JsonSerializerOptions
        {
            WriteIndented = true,
            AllowOutOfOrderMetadataProperties = true,
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
            Converters = { new JsonStringEnumConverter() }
        };

        /// <summary>The file's content.</summary>
        private sealed class JobDocument
        {
            public String Name { get; set; }
            /// <summary>
            /// Each list starts empty, but a file that writes a list as JSON null sets it to null,
            /// which is why FromJson and Load fall back to empty lists.
            /// </summary>
            public List<JobVariable> Variables { get; set; } = new List<JobVariable>();
            public List<RuleSource_Base> SourceContainers { get; set; } = new List<RuleSource_Base>();
            public List<RuleProfile_Base> SourceProfiles { get; set; } = new List<RuleProfile_Base>();
            public List<CleanerReference> CleanerReferences { get; set; } = new List<CleanerReference>();
            public List<RuleOutput_Base> OutputContainers { get; set; } = new List<RuleOutput_Base>();
            public List<RuleFormat_Base> OutputFormats { get; set; } = new List<RuleFormat_Base>();
            public List<RuleLogger_Base> OutputLoggers { get; set; } = new List<RuleLogger_Base>();
        }

        /// <summary>An undo step: what undoes a change, what does it again, and the rule it changed.</summary>
        internal sealed class JobUndoAction : IActionUndo
        {
            private readonly Action _undo;
            private readonly Action _redo;

            public JobUndoAction(Action undo, Action redo, IJobRuleElement element)
            {
                _undo = undo;
                _redo = redo;
                Element = element;
            }

            public IJobRuleElement Element { get; }

            public void Undo()
            {
                _undo();
            }

            public void Redo()
            {
                _redo();
            }
        }

        /// <summary>
        /// Null until FromFile or SaveAs sets it. FileName, FilePath, CanAutoSave and Save all read
        /// it, so Save needs one of those to have run first.
        /// </summary>
        private String _fullPath;
        /// <summary>
        /// Raised by every Changed call and by MarkChanged, replays of undo steps included; only
        /// SaveAs resets it to zero.
        /// </summary>
        private Int32 _changeCount;
        /// <summary>
        /// True only inside FromJson, so rules added by Load are attached but record no undo step,
        /// count no change and raise no JobChanged.
        /// </summary>
        private Boolean _loading;
        /// <summary>
        /// True while an undo or redo step runs, so the list changes that step makes are not
        /// recorded as new steps.
        /// </summary>
        private Boolean _applyingUndo;
        /// <summary>
        /// Depth of open batches; _undoBatch is non-null only while it is above zero, and
        /// RecordUndo collects into it then.
        /// </summary>
        private Int32 _undoBatchDepth;
        private List<IActionUndo> _undoBatch;

        public JobRules()
        {
            SourceContainers = Watch(new JobRuleContainer<RuleSource_Base>(JobClass.SourceContainers));
            SourceProfiles = Watch(new JobRuleContainer<RuleProfile_Base>(JobClass.SourceProfiles));
            CleanerReferences = Watch(new CleanerReferenceCollection());
            OutputContainers = Watch(new JobRuleContainer<RuleOutput_Base>(JobClass.OutputContainers));
            OutputFormats = Watch(new JobRuleContainer<RuleFormat_Base>(JobClass.OutputFormats));
            OutputLoggers = Watch(new JobRuleContainer<RuleLogger_Base>(JobClass.OutputLoggers));
        }

        /// <summary>Every change: a rule added, removed or moved, or a rule's setting changed.</summary>
        public event JobChangeEventHandler JobChanged;

        /// <summary>The undo steps of rules added, removed and moved (kept when UndoEnabled).</summary>
        public UndoBroker UndoBroker { get; } = new UndoBroker();

        public String Name { get; set; }

        /// <summary>
        /// A plain list: changing it raises no JobChanged, records no undo step and does not count
        /// as a change.
        /// </summary>
        public List<JobVariable> Variables { get; } = new List<JobVariable>();

        public JobRuleContainer<RuleSource_Base> SourceContainers { get; }

        public JobRuleContainer<RuleProfile_Base> SourceProfiles { get; }

        public JobRuleContainer<CleanerReference> CleanerReferences { get; }

        public JobRuleContainer<RuleOutput_Base> OutputContainers { get; }

        public JobRuleContainer<RuleFormat_Base> OutputFormats { get; }

        public JobRuleContainer<RuleLogger_Base> OutputLoggers { get; }

        /// <summary>The full name of the file the Job was read from or saved to; null for a new Job.</summary>
        public String FileName => _fullPath;

        /// <summary>The directory of the Job's file.</summary>
        public String FilePath => _fullPath == null ? null : Path.GetDirectoryName(_fullPath);

        /// <summary>
        /// False unless set: CreateNew and FromFile set it, while FromJson leaves it off. It is
        /// checked as each change happens, so turning it off stops recording but keeps the steps
        /// already stacked.
        /// </summary>
        public Boolean UndoEnabled { get; set; }

        /// <summary>A Quick Job keeps one rule of each kind and is not saved as a file.</summary>
        public Boolean QuickMode { get; set; }

        public Boolean HasChanged()
        {
            return _changeCount > 0;
        }

        public Boolean CanAutoSave() => _fullPath != null && !QuickMode;

        public static JobRules CreateNew(Boolean undoEnabled)
        {
            return new JobRules { UndoEnabled = undoEnabled };
        }

        /// <summary>
        /// Undo is switched on only after loading, and loading recorded no steps, so the stack
        /// starts empty. The name falls back to the file's name when the JSON has none.
        /// </summary>
        public static JobRules FromFile(String fileName)
        {
            JobRules jobRules = FromJson(File.ReadAllText(fileName));
            jobRules._fullPath = Path.GetFullPath(fileName);
            jobRules.Name ??= Path.GetFileNameWithoutExtension(fileName);
            jobRules.UndoEnabled = true;
            return jobRules;
        }

        public static JobRules FromJson(String json)
        {
            JobDocument document = JsonSerializer.Deserialize<JobDocument>(json, SerializerOptions) ?? new JobDocument();
            JobRules jobRules = new JobRules { Name = document.Name, _loading = true };
            jobRules.Variables.AddRange(document.Variables ?? new List<JobVariable>());
            Load(jobRules.SourceContainers, document.SourceContainers);
            Load(jobRules.SourceProfiles, document.SourceProfiles);
            Load(jobRules.CleanerReferences, document.CleanerReferences);
            Load(jobRules.OutputContainers, document.OutputContainers);
            Load(jobRules.OutputFormats, document.OutputFormats);
            Load(jobRules.OutputLoggers, document.OutputLoggers);
            jobRules._loading = false;
            return jobRules;
        }

        public String ToJson()
        {
            JobDocument document = new JobDocument
            {
                Name = Name,
                Variables = Variables.ToList(),
                SourceContainers = SourceContainers.ToList(),
                SourceProfiles = SourceProfiles.ToList(),
                CleanerReferences = CleanerReferences.ToList(),
                OutputContainers = OutputContainers.ToList(),
                OutputFormats = OutputFormats.ToList(),
                OutputLoggers = OutputLoggers.ToList()
            };
            return JsonSerializer.Serialize(document, SerializerOptions);
        }

        public void Save()
        {
            SaveAs(_fullPath);
        }

        /// <summary>
        /// The path and change count are updated only after the write succeeds, so a failed write
        /// leaves the Job marked as changed under its old file name.
        /// </summary>
        public void SaveAs(String fileName)
        {
            File.WriteAllText(fileName, ToJson());
            _fullPath = Path.GetFullPath(fileName);
            _changeCount = 0;
        }

        /// <summary>Records a change made to the Job (by an editor).</summary>
        public void MarkChanged()
        {
            _changeCount++;
        }

        /// <summary>Starts gathering the changes that follow into one undo step (batches nest).</summary>
        public void EnterUndoBatch()
        {
            // Only the outermost Enter creates the list; an inner one just raises the depth. For
            // example, two Enters give depth 2 and one shared list.
            if (_undoBatchDepth++ == 0)
            {
                _undoBatch = new List<IActionUndo>();
            }
        }

        /// <summary>Ends a batch; the outermost one pushes its changes as one undo step.</summary>
        public void ExitUndoBatch()
        {
            // An Exit with no open batch is ignored, and an inner Exit only lowers the depth; only
            // the Exit that brings it to zero goes on.
            if (_undoBatchDepth == 0 || --_undoBatchDepth > 0)
            {
                return;
            }
            List<IActionUndo> batch = _undoBatch;
            _undoBatch = null;
            if (batch.Count > 0)
            {
                // Undo runs the gathered steps last to first and redo runs them first to last, all
                // inside one ApplyUndo. For example, after adding rule A and then moving it, undo
                // moves A back first and then removes it. An empty batch pushes nothing.
                UndoBroker.UndoStack.Push(new JobUndoAction(
                    () => ApplyUndo(() => { for (Int32 i = batch.Count - 1; i >= 0; i--) batch[i].Undo(); }),
                    () => ApplyUndo(() => batch.ForEach(a => a.Redo())),
                    (batch[batch.Count - 1] as JobUndoAction)?.Element));
            }
        }

        public JobExecutor CreateExecutor()
        {
            return new JobExecutor(this);
        }

        /// <summary>The rule list of a kind of rule.</summary>
        /// <summary>The list that holds rules of the rule's class.</summary>
        public IJobRuleContainer GetJobClassContainer(IJobRule rule)
        {
            return GetJobClassContainer(rule.JobClass);
        }

        /// <summary>
        /// Undefined and None give null. The singular names share the plural values, so
        /// JobClass.Source returns SourceContainers too.
        /// </summary>
        public IJobRuleContainer GetJobClassContainer(JobClass jobClass)
        {
            switch (jobClass)
            {
                case JobClass.SourceContainers:
                    return SourceContainers;
                case JobClass.SourceProfiles:
                    return SourceProfiles;
                case JobClass.CleanerReferences:
                    return CleanerReferences;
                case JobClass.OutputContainers:
                    return OutputContainers;
                case JobClass.OutputFormats:
                    return OutputFormats;
                case JobClass.OutputLoggers:
                    return OutputLoggers;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Links each profile and format that has no (or a missing) container to the first container
        /// of its side, and each format that has no (or a missing) logger to the first logger.
        /// </summary>
        public void MakeAutomaticLinks()
        {
            // A null result from Find covers both no link and a link to a container no longer in
            // the list. For example, a profile pointing at a removed container is relinked to the
            // first remaining one, or to null if none remain.
            foreach (RuleProfile_Base profile in SourceProfiles.Where(p => SourceContainers.Find(p.ContainerID) == null))
            {
                profile.ContainerID = SourceContainers.FirstOrDefault()?.ID;
            }
            foreach (RuleFormat_Base format in OutputFormats.Where(f => OutputContainers.Find(f.ContainerID) == null))
            {
                format.ContainerID = OutputContainers.FirstOrDefault()?.ID;
            }
            foreach (RuleFormat_Base format in OutputFormats.Where(f => OutputLoggers.Find(f.LoggerID) == null))
            {
                format.LoggerID = OutputLoggers.FirstOrDefault()?.ID;
            }
        }

        private JobRuleContainer<TRule> Watch<TRule>(JobRuleContainer<TRule> container) where TRule : JobRule_Base
        {
            container.Changed = OnContainerChanged;
            return container;
        }

        /// <summary>
        /// Attaching and detaching happen before the _loading check, so rules read from a file get
        /// their handler, Container and Root like any other.
        /// </summary>
        private void OnContainerChanged<TRule>(JobRuleContainer<TRule> container, JobChangeAction action, TRule rule, Int32 index) where TRule : JobRule_Base
        {
            if (action == JobChangeAction.Add)
            {
                rule.PropertyChanged += Rule_PropertyChanged;
                rule.Container = container;
                rule.Root = this;
            }
            else if (action == JobChangeAction.Remove)
            {
                rule.PropertyChanged -= Rule_PropertyChanged;
                rule.Container = null;
                rule.Root = null;
            }
            if (_loading)
            {
                return;
            }

            // Replays are skipped because the Insert, Remove and MoveItem calls they make come
            // back through here.
            if (UndoEnabled && !_applyingUndo)
            {
                // Read after the list reported the move. The undo moves the rule by index minus
                // current places and the redo by the opposite. For example, with index 2 and the
                // rule now at 4, undo moves it by -2 and redo by +2.
                Int32 current = rule.Index;
                switch (action)
                {
                    case JobChangeAction.Add:
                        // Math.Min keeps the reinsert position inside the list. If the rule was
                        // added at index 5 and the list now holds 3 rules, redo inserts it at 3,
                        // the end.
                        RecordUndo(new JobUndoAction(() => container.Remove(rule), () => container.Insert(Math.Min(index, container.Count), rule), rule));
                        break;
                    case JobChangeAction.Remove:
                        RecordUndo(new JobUndoAction(() => container.Insert(Math.Min(index, container.Count), rule), () => container.Remove(rule), rule));
                        break;
                    case JobChangeAction.Move:
                        RecordUndo(new JobUndoAction(() => container.MoveItem(container.IndexOf(rule), index - current), () => container.MoveItem(container.IndexOf(rule), current - index), rule));
                        break;
                }
            }
            // Also reached during replays, so undo and redo count as changes and raise JobChanged.
            Changed(container, rule, action, null);
        }

        private void Rule_PropertyChanged(Object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            JobRule_Base rule = (JobRule_Base)sender;
            // The list is looked up from the rule's JobClass, so a rule whose class is outside the
            // six lists reports a null container.
            Changed(GetJobClassContainer(rule.JobClass), rule, JobChangeAction.Change, e.PropertyName);
        }

        private void Changed(IJobRuleContainer container, IJobRule rule, JobChangeAction action, String propertyName)
        {
            MarkChanged();
            JobChanged?.Invoke(this, new JobChangeEventArgs(container, rule, action, propertyName));
        }

        /// <summary>
        /// Inside a batch the raw step is stored, and the batch wraps all of them in one ApplyUndo;
        /// outside a batch each step is wrapped alone. Either way ApplyUndo never nests, which
        /// matters because it clears _applyingUndo on exit.
        /// </summary>
        private void RecordUndo(IActionUndo action)
        {
            if (_undoBatch != null)
            {
                _undoBatch.Add(action);
            }
            else
            {
                UndoBroker.UndoStack.Push(new JobUndoAction(() => ApplyUndo(action.Undo), () => ApplyUndo(action.Redo), (action as JobUndoAction)?.Element));
            }
        }

        /// <summary>
        /// The finally clears the flag even if a step throws, so later changes are recorded again.
        /// </summary>
        private void ApplyUndo(Action apply)
        {
            _applyingUndo = true;
            try
            {
                apply();
            }
            finally
            {
                _applyingUndo = false;
            }
        }

        /// <summary>
        /// A null list from the file counts as empty. Rules go through Add so each one is attached
        /// to this Job.
        /// </summary>
        private static void Load<TRule>(JobRuleContainer<TRule> container, List<TRule> rules) where TRule : JobRule_Base
        {
            foreach (TRule rule in rules ?? new List<TRule>())
            {
                container.Add(rule);
            }
        }
    }
}
