using System;
using System.Collections;
using DataStream.Engine.Job.Constant;

namespace DataStream.Engine.Job.Interface
{
    /// <summary>One of a Job's rule lists.</summary>
    public interface IJobRuleContainer : IEnumerable
    {
        JobClass JobClass { get; }

        Int32 Count { get; }

        void MoveItem(Int32 oldIndex, Int32 newIndex);
    }
}
