using DataStream.Engine.Job.Interface;
using WelmeLio.Core.ActionUndoStructure.Interfaces;

namespace DataStream.Engine.Job.Helper
{
    /// <summary>Helpers on a Job's undo steps.</summary>
    public static class UndoExtensions
    {
        /// <summary>The rule an undo step of a Job changed (null for other steps or none).</summary>
        public static IJobRuleElement GetElement(this IActionUndo undoAction)
        {
            return (undoAction as JobRules.JobUndoAction)?.Element;
        }
    }
}
