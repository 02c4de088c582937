using System;
using DataStream.Engine.Job.Interface;

namespace DataStream.Engine.Job.Rules.Model
{
    /// <summary>An item of a rule's own list (a web resource, a table): it knows the list it is in.</summary>
    public abstract class JobRuleItem : RuleModel_Base
    {
        internal IJobRuleContainer Container { get; set; }

        /// <summary>The list holding the item (null when it is in none).</summary>
        public IJobRuleContainer GetContainer()
        {
            return Container;
        }
    }
}
