namespace DataTools.WPFGUI.WindowView.Main.Interface
{
  /// <summary>
  /// A centre panel that edits an operation definition; its sub-panels take it as their parent.
  /// </summary>
  public interface IPanelEdit : IPanelCenter
  {
  }
}
