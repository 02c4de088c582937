using DataStream.Engine.Job.Rules;

namespace DataStream.WPFGUI.WindowView.Main.Interface
{
    /// <summary>
    /// A view that edits a single job rule.
    /// </summary>
    public interface IJobEditor
    {
        /// <summary>
        /// Gets the rule that the view edits.
        /// </summary>
        JobRule_Base Rule { get; }
    }
}
