using System;
using System.Collections.ObjectModel;
using DataStream.Engine.Job.Constant;
using DataStream.Engine.Job.Interface;

namespace DataStream.Engine.Job.Rules
{
    /// <summary>A list of a Job's rules; each rule's Index is its position.</summary>
    public class JobRuleContainer<TRule> : Collection<TRule>, IJobRuleContainer where TRule : JobRule_Base
    {
        public JobRuleContainer(JobClass jobClass)
        {
            JobClass = jobClass;
        }

        public JobClass JobClass { get; }

        public TRule Find(Guid? id)
        {
            foreach (TRule rule in this)
            {
                if (id.HasValue && rule.ID == id)
                {
                    return rule;
                }
            }
            return null;
        }

        public void MoveItem(Int32 oldIndex, Int32 newIndex)
        {
            TRule rule = this[oldIndex];
            base.RemoveItem(oldIndex);
            base.InsertItem(newIndex, rule);
            Reindex();
        }

        protected override void InsertItem(Int32 index, TRule item)
        {
            base.InsertItem(index, item);
            Reindex();
        }

        protected override void RemoveItem(Int32 index)
        {
            base.RemoveItem(index);
            Reindex();
        }

        protected override void SetItem(Int32 index, TRule item)
        {
            base.SetItem(index, item);
            Reindex();
        }

        private void Reindex()
        {
            for (Int32 i = 0; i < Count; i++)
            {
                this[i].Index = i;
            }
        }
    }
}
