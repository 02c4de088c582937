/*
 * Contract for a disposable edit sub-panel with parent, title, periodic callback and settings
 * saving.
 */
using System;

using WelmeLio.Core.MVVM.EntityRelationship.Interface;

namespace DataTools.WPFGUI.WindowView.Main.Interface
{
  public interface IEditSubPanel: IDisposable
  {
    IPanelEdit Parent { get; }
    String Title { get; }

    Boolean CanExecute();
    Boolean PeriodCallback();
    void SaveSettings();
  }
}
