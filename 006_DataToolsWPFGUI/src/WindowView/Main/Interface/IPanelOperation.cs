using WelmeLio.Core.MVVM.EntityRelationship.Interface;

namespace DataTools.WPFGUI.WindowView.Main.Interface
{
  /// <summary>
  /// A left-hand panel of the main window: the operation's instructions or summary.
  /// </summary>
  public interface IPanelOperation : IViewModel
  {
  }
}
