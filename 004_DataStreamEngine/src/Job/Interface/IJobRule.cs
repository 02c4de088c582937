using System;
using DataStream.Engine.Job.Constant;

namespace DataStream.Engine.Job.Interface
{
    /// <summary>A rule of a Job.</summary>
    public interface IJobRule : IJobRuleElement
    {
        Guid? ID { get; }

        Int32 Index { get; }

        JobClass JobClass { get; }

        Boolean Enabled { get; }
    }
}
