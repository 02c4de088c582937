using DataStream.Engine.Job;

namespace DataStream.WPFGUI.WindowView.Main.Interface
{
    /// <summary>
    /// A page that holds a set of job rules.
    /// </summary>
    public interface IJobContainer
    {
        /// <summary>
        /// Gets the job rules held by the page.
        /// </summary>
        JobRules JobRules { get; }
    }
}
