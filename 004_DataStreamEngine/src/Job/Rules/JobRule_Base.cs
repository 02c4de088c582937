using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using DataStream.Engine.Job.Constant;
using DataStream.Engine.Job.Interface;
using DataStream.Engine.Job.Rules.Model;

namespace DataStream.Engine.Job.Rules
{
    /// <summary>
    /// What every rule of a Job shares: its ID (other rules link to it by ID), its position in
    /// its list, and whether it takes part when the Job runs.
    /// </summary>
    public abstract class JobRule_Base : RuleModel_Base, IJobRule, IJobRuleElement, ICloneable
    {
        private Boolean _enabled = true;
        private String _name;

        public Guid? ID { get; set; } = Guid.NewGuid();

        /// <summary>The name the user gives the rule (none by default).</summary>
        public String Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        /// <summary>The kind of rule as its JobClass value's text, which the Job editor compares across the rules it edits.</summary>
        [JsonIgnore]
        public String ClassName => JobClass.ToString();

        /// <summary>The rule's type, e.g. "RuleSource_Directory".</summary>
        [JsonIgnore]
        public String TypeName => GetType().Name;

        [JsonIgnore]
        public Int32 Index { get; internal set; }

        public Boolean Enabled
        {
            get => _enabled;
            set => SetProperty(ref _enabled, value);
        }

        [JsonIgnore]
        public abstract JobClass JobClass { get; }

        /// <summary>Enabled and complete enough to run.</summary>
        [JsonIgnore]
        public Boolean IsExecutable => Enabled && CanExecute();

        /// <summary>The list and Job the rule is in, kept by the Job as rules are added and removed.</summary>
        internal IJobRuleContainer Container { get; set; }

        internal JobRules Root { get; set; }

        public IJobRuleContainer GetContainer()
        {
            return Container;
        }

        public Object GetRootElement()
        {
            return Root;
        }

        /// <summary>Whether the rule's settings are complete enough to run.</summary>
        public virtual Boolean CanExecute()
        {
            return true;
        }

        /// <summary>A copy with the same settings and ID.</summary>
        public JobRule_Base Clone()
        {
            return (JobRule_Base)JsonSerializer.Deserialize(JsonSerializer.Serialize(this, GetType(), JobRules.SerializerOptions), GetType(), JobRules.SerializerOptions);
        }

        /// <summary>A duplicate: the same settings under a new ID, so it stands beside its original in a Job.</summary>
        Object ICloneable.Clone()
        {
            JobRule_Base duplicate = Clone();
            duplicate.ID = Guid.NewGuid();
            return duplicate;
        }
    }
}
