using System;

namespace DataStream.Engine.Job.Interface
{
    /// <summary>A part of a Job: the list it is in and the Job it belongs to.</summary>
    public interface IJobRuleElement
    {
        /// <summary>The rule list holding the element (null when it is in none).</summary>
        IJobRuleContainer GetContainer();

        /// <summary>The Job the element belongs to (null when it is in none).</summary>
        Object GetRootElement();
    }
}
