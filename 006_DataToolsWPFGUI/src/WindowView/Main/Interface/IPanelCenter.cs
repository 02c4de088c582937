using WelmeLio.Core.MVVM.EntityRelationship.Interface;

namespace DataTools.WPFGUI.WindowView.Main.Interface
{
  /// <summary>
  /// A centre panel of the main window: the home page or the editor of the current operation.
  /// </summary>
  public interface IPanelCenter : IViewModel
  {
  }
}
