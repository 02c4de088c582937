using System;
using System.Collections.Generic;

namespace DataStream.Engine.Job
{
    /// <summary>
    /// What resolving a Job's sources and targets works with: the executor, its Job, and the
    /// Job's variables, which rule settings use as "&lt;%Name%&gt;".
    /// </summary>
    public class ProcessorContext
    {
        public ProcessorContext(JobExecutor jobExecutor)
        {
            JobExecutor = jobExecutor;
        }

        public JobExecutor JobExecutor { get; }

        public JobRules JobRules => JobExecutor?.JobRules;

        /// <summary>The text with each "&lt;%Name%&gt;" of a Job variable replaced by its value (names ignore case).</summary>
        public String ExpandVariables(String text)
        {
            if (String.IsNullOrEmpty(text) || JobRules == null)
            {
                return text;
            }
            foreach (JobVariable variable in JobRules.Variables)
            {
                if (!String.IsNullOrEmpty(variable.Name))
                {
                    text = text.Replace("<%" + variable.Name + "%>", variable.Value ?? String.Empty, StringComparison.OrdinalIgnoreCase);
                }
            }
            return text;
        }
    }
}
