using System;
using System.Collections.Generic;
using DataStream.Engine.Job;

namespace DataStream.Engine.Scripting.Script
{
    /// <summary>Changes a Job from outside (such as the command line) before it runs.</summary>
    public static class ScriptJob
    {
        /// <summary>
        /// Sets each Job variable named by an option (names ignore case) to the option's value,
        /// and returns how many options named a variable.
        /// </summary>
        public static Int32 ApplyVariables(JobRules jobRules, IEnumerable<KeyValuePair<String, String>> options)
        {
            Int32 applied = 0;
            foreach (KeyValuePair<String, String> option in options)
            {
                JobVariable variable = jobRules.Variables.Find(v => String.Equals(v.Name, option.Key, StringComparison.OrdinalIgnoreCase));
                if (variable != null)
                {
                    variable.Value = option.Value;
                    applied++;
                }
            }
            if (applied > 0)
            {
                jobRules.MarkChanged();
            }
            return applied;
        }
    }
}
