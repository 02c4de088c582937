using System;
using DataApp.Shared.Engine.DataClean.Rules;

namespace DataApp.Shared.Engine.DataClean.Events
{
    /// <summary>A change of a Cleaner: the rule changed (null when the Cleaner as a whole changed).</summary>
    public class CleanerChangeEventArgs : EventArgs
    {
        public CleanerChangeEventArgs(CleanRule_Base rule)
        {
            Rule = rule;
        }

        public CleanRule_Base Rule { get; }
    }
}
