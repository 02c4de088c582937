/*
 * Holds one row of the association list: its display text, extension and pending action; only Add
 * and Remove rows count as enabled.
 */
namespace DataEdit.Extensions.WPFGUI.ViewWindow.Main.Model
{
    public enum UpdateAction
    {
        None,
        Add,
        Remove
    }

    public class AscChange
    {
        public string Name { get; set; }

        public string Extenion { get; set; }

        public UpdateAction Action { get; set; }

        public bool Enabled => Action != UpdateAction.None;
    }
}
