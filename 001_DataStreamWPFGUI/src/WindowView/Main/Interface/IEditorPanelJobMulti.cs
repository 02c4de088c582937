using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using DataStream.Engine.Job.Rules;

namespace DataStream.WPFGUI.WindowView.Main.Interface
{
    /// <summary>
    /// An editor panel model that edits several job rules of one class at once.
    /// </summary>
    public interface IEditorPanelJobMulti : IEditorPanel
    {
        /// <summary>
        /// Gets the rules that the panel edits.
        /// </summary>
        JobRule_Base[] Rules { get; }
    }
}
