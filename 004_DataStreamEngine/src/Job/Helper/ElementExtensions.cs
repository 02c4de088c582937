using System;
using DataStream.Engine.Job.Interface;

namespace DataStream.Engine.Job.Helper
{
    /// <summary>Helpers on the parts of a Job.</summary>
    public static class ElementExtensions
    {
        /// <summary>The Job the element belongs to (null for none, or for no element).</summary>
        public static Object GetRootElement(IJobRuleElement element)
        {
            return element?.GetRootElement();
        }
    }
}
