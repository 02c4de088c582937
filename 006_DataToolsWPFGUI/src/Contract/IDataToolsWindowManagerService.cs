/*
 * Service contract exposing open document windows as a read-only list with a change counter, plus
 * refreshing those lists and closing all windows.
 */
using System;
using System.Collections.ObjectModel;

using WelmeLio.ApplicationCore.Boot.Interfaces;

using DataTools.WPFGUI.WindowView.Main.Interface;

namespace DataTools.WPFGUI.Contract
{
  public interface IDataToolsWindowManagerService: IService
  {
    ReadOnlyCollection<IDocumentContainer> OpenWindows { get; }
    Int32 OpenWindowChangeCount { get; }

    void RefreshWindowLists();
    void CloseAllWindows();
  }
}
