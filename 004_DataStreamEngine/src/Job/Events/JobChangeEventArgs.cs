using System;
using DataStream.Engine.Job.Interface;

namespace DataStream.Engine.Job.Events
{
    /// <summary>A change of a Job: the rule list and rule it happened in, and what it was.</summary>
    public class JobChangeEventArgs : EventArgs
    {
        public JobChangeEventArgs(IJobRuleContainer container, IJobRule rule, JobChangeAction action, String propertyName = null)
        {
            Container = container;
            Rule = rule;
            Action = action;
            PropertyName = propertyName;
        }

        public IJobRuleContainer Container { get; }

        public IJobRule Rule { get; }

        public JobChangeAction Action { get; }

        /// <summary>The setting changed (for Change).</summary>
        public String PropertyName { get; }
    }
}
