using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using DataStream.Engine.Job.Rules;

namespace DataStream.WPFGUI.WindowView.Main.Interface
{
    /// <summary>
    /// An editor panel model that edits a single job rule.
    /// </summary>
    public interface IEditorPanelJob : IEditorPanel
    {
        /// <summary>
        /// Gets the rule that the panel edits.
        /// </summary>
        JobRule_Base Rule { get; }
    }
}
