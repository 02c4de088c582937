/*
 * Handles the main ribbon window's events: closing the application, keeping its position and quick
 * access toolbar, opening dropped files, reordering page tabs by drag and drop, placing status
 * popups and moving keyboard focus. Window position is read from the view model's ViewSettings
 * under "Position" when the data context changes, and written back when the window closes. The
 * quick access toolbar is stored in the same settings as a "|"-joined list of command names,
 * written in Window_Closed and read back in Window_Loaded. Tab dragging is coordinated through
 * _draggingTab, which is set when a drag starts and cleared when it is cancelled or dropped.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using DataApp.Shared.WPFGUI.Command.Converter;
using DataEdit.Engine.Actions.Constant;
using DataEdit.WPFGUI.ContextContainer;
using DataEdit.WPFGUI.Contract;
using DataEdit.WPFGUI.Helper;
using DataEdit.WPFGUI.Messages;
using DataEdit.WPFGUI.ViewWindow.Find.Model;
using DataEdit.WPFGUI.ViewWindow.Main.Control;
using DataEdit.WPFGUI.ViewWindow.Main.Model;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.Commands;
using DataEdit.WPFGUI.Commands.Macro;
using Fluent;
using WelmeLio.ApplicationCore.WPF.Banner.Interfaces;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.ApplicationCore.WPF.SettingsSpecialised;
using WelmeLio.Core.Architecture.MessageMediator;
using WelmeLio.Core.Architecture.MessageMediator.Interface;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.WPFGUI.Controls;
using WelmeLio.Core.WPFGUI.Extensions;

namespace DataEdit.WPFGUI.ViewWindow.Main
{
  /// <summary>
  /// Interaction logic for WindowMain.xaml
  /// </summary>
  public partial class WindowMain : RibbonWindow, IBannerWindow
  {
    private void ActionExit(object sender, ExecutedRoutedEventArgs e)
    {
      // With a window manager service located, every window is closed through it; without one,
      // only this window closes.
      var service = ZoneApplication.Current.Services
        .Locate<IDataEditWindowManagerService>();

      if (service != null)
        service.CloseAllWindows();
      else
        Close();
    }

    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
      //Load the custom items in the quick access
      try
      {
        // The stored value is the "|"-joined list written in Window_Closed. An empty or missing
        // value splits to a single "", which QuickAccess_Resolve rejects, so no button is added.
        var parts = ViewModel.ViewSettings.GetValue("QuickAccess", string.Empty);
        // Names excluded by QuickAccess_Include, or unknown to CommandMacros.FindCommand, resolve
        // to null and are skipped. For example, "Cut|Undo|Bogus" adds at most the Cut button.
        foreach (var name in parts.Split('|').Select(QuickAccess_Resolve).Where(cmd => cmd != null))
          QuickAccess_ButtonAdd(name);
      }
      catch
      {
        //It was not vital that this works
      }
    }

    private void WindowMain_OnPreviewKeyDown(object sender, KeyEventArgs e)
    {
      // Escape under Alt arrives as SystemKey rather than Key, so both are read: Escape on its own
      // and with Alt held sends focus back to the default area.
      if (e.Key == Key.Escape || e.SystemKey == Key.Escape)
        ZoneApplication.Current.Mediator.SendAll(ViewModel?.DocumentCurrent, () => new MsgActivateArea(ActivationArea.Default));
    }


    private void WindowMain_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      // Only a double click with Ctrl held acts; the window size and panel widths are reset
      // together.
      if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
      {
        WindowHelper.SetToDemoSize(this, 1000, 800);
        ViewModel?.ResetPanelWidths();
      }
    }

    private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      // The close goes ahead only when the view model confirms it; a false result cancels it.
      e.Cancel = !ViewModel.ConfirmClose();
    }

    private void Window_Closed(object sender, System.EventArgs e)
    {
      //Save the window position
      new WindowPosition(ViewModel.ViewSettings.AddPath("Position")).WindowToSettings(this);

      //Some cleaning
      CommandBindings.Clear();
      // Handlers are detached after the position is saved, so this window raises no further load,
      // close or data-context work.
      Loaded -= Window_Loaded;
      PreviewMouseDoubleClick -= WindowMain_PreviewMouseDoubleClick;
      Closing -= Window_Closing;
      Closed -= Window_Closed;
      DataContextChanged -= Window_DataContextChanged;


      //Save the quick access
      if (ribbon.QuickAccessToolBar != null)
      {
        // Items that are not buttons bound to a RoutedUICommand map to null, and
        // QuickAccess_Include drops them. Save, Undo and Redo are dropped too, so only custom
        // commands are stored.
        var parts = string.Join("|", ribbon.QuickAccessToolBar.Items
          .Select(QuickAccess_CommandName)
          .Where(QuickAccess_Include));
        ViewModel.ViewSettings["QuickAccess"] = parts;
      }
    }

    private void Window_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      //Load the window position
      new WindowPosition(ViewModel.ViewSettings.AddPath("Position")).SettingsToWindow(this);
    }


    private void Window_Drop(object sender, DragEventArgs e)
    {
      var model = ViewModel;
      if (model == null)
        return;

      string[] filenames = null;
      if (e.Data.GetDataPresent(DataFormats.FileDrop))
      {
        // With autoConvert true, any file-drop payload that is not a string array becomes null and
        // the drop is ignored.
        filenames = e.Data.GetData(DataFormats.FileDrop, true) as string[];
      }

      if (filenames == null || !filenames.Any())
        return;

      foreach (var filename in filenames)
      {
        // Each dropped file is opened in turn, in the order the data gives them.
        model.Document_Open(filename, true, null);
      }
    }

    private void RecentFileButton_OnClick(object sender, RoutedEventArgs e)
    {
      applicationMenu.IsDropDownOpen = false;
    }

    private void TabControl_OnMouseDown(object sender, MouseButtonEventArgs e)
    {
      // A mouse press anywhere inside a tab's content selects the tab that contains it.
      var parent = (sender as FrameworkElement)?.FindVisualParent<TabItem>();
      if (parent != null)
        parent.IsSelected = true;
    }

    private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      if (sender is TabControl tabControl)
        FocusTabControl(tabControl);
    }

    private void TabControl_GotFocus(object sender, RoutedEventArgs e)
    {
    }

    private void tabcontrol_Drop(object sender, DragEventArgs e)
    {
      var sourceIndex = -1;
      var destinationIndex = -1;

      // Dragging starts in tabitem_MouseMove with the TabItem itself as the payload. The source
      // position is its page's index in ViewModel.Pages, or -1 when its DataContext is not an
      // IPage.
      var itemDragged = (TabItem) e.Data.GetData(typeof(TabItem));
      if (itemDragged != null)
        if (itemDragged.DataContext is IPage page)
          sourceIndex = ViewModel.Pages.IndexOf(page);

      if (sourceIndex > -1 && destinationIndex == -1)
      {
        // The target is the TabItem under the drop point, resolved to its page index the same way
        // as the source.
        var targetItem = (e.OriginalSource as DependencyObject).FindVisualParent<TabItem>();
        if (targetItem != null)
          if (targetItem.DataContext is IPage page)
            destinationIndex = ViewModel.Pages.IndexOf(page);
      }

      // A drop on the tab control but not on a tab moves the page to the end. With 4 pages,
      // dragging page 0 onto the empty strip gives destination 3.
      if (sourceIndex > -1 && destinationIndex == -1)
        if ((e.OriginalSource as DependencyObject).FindVisualParent<TabControl>() != null)
          destinationIndex = ViewModel.Pages.Count - 1;

      if (sourceIndex > -1 && destinationIndex > -1 && sourceIndex != destinationIndex)
      {
        // MovePage returns the index the page finally lands at, and that index is selected so the
        // moved page stays current.
        destinationIndex = ViewModel.Pages.MovePage(sourceIndex, destinationIndex);
        ViewModel.PageIndex = destinationIndex;
      }

      // Cleared on every drop, moved or not, so the next mouse move can start a new drag.
      _draggingTab = false;
    }


    private void tabcontrol_DragEnter(object sender, DragEventArgs e)
    {
      // Only tab payloads get the Move effect; other drags keep the effects they arrived with.
      if (e.Data.GetDataPresent(typeof(TabItem)))
        e.Effects = DragDropEffects.Move;
    }

    private void tabitem_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
    {
      // if the left mouse button is no longer pressed, stop the drag action
      if (Mouse.LeftButton != MouseButtonState.Pressed)
      {
        // cancel drag
        e.Action = DragAction.Cancel;

        // reset dragging field
        _draggingTab = false;

        // release mouse capture
        tabMain.ReleaseMouseCapture();
      }
    }

    private void tabitem_MouseMove(object sender, MouseEventArgs e)
    {
      // While a drag is running, further mouse moves must not start a nested one.
      if (_draggingTab)
        return;

      if (e.LeftButton == MouseButtonState.Pressed)
      {
        var tabItem = sender as TabItem;

        // set dragging field
        _draggingTab = true;

        // move capture to tab control level
        tabMain.CaptureMouse();

        // start drag drop operation
        DragDrop.DoDragDrop(tabItem, tabItem, DragDropEffects.Move);
      }
    }

    private void gridMain_OnSizeChanged(object sender, SizeChangedEventArgs e)
    {
      if (ViewModel == null)
        return;

      // The view model receives the grid's rendered size each time it changes.
      ViewModel.GridWidth = gridMain.ActualWidth;
      ViewModel.GridHeight = gridMain.ActualHeight;
    }


    //Message history
    private void buttomMessageHistory_Click(object sender, RoutedEventArgs e)
    {
      ViewModel?.DocumentCurrent?.ShowMessageHistoryPopup(true);
    }

    //Document summary
    private void buttomDocument_Click(object sender, RoutedEventArgs e)
    {
      ViewModel?.DocumentCurrent?.ShowDocumentSummaryPopup(true);
    }

    //Text summary
    private void buttomSummaryText_Click(object sender, RoutedEventArgs e)
    {
      ViewModel?.DocumentCurrent?.ShowRangeSummaryTextPopup(true);
    }

    //Numerical summary

    private void buttomSummaryNumbers_Click(object sender, RoutedEventArgs e)
    {
      ViewModel?.DocumentCurrent?.ShowRangeSummaryNumbersPopup(true);
    }


    //Place the messages at the bottom by default
    private CustomPopupPlacement[] GetPopupPlacementCommand(Size popupSize, Size targetSize, Point offset)
    {
      // The command popup is resized to a third of the window on each placement call. For example,
      // a 1200×900 window gives a 400×300 popup.
      popupCommandExecute.Width = ActualWidth / 3;
      popupCommandExecute.Height = ActualHeight / 3;

      //Try bottom screen first
      var placement1 = new CustomPopupPlacement(new Point(
          (targetSize.Width - popupSize.Width) / 2,
          10),
        PopupPrimaryAxis.Vertical);
      // The first placement centres the popup 10 px below the target's top edge; this one centres
      // it above the target with a 10 px gap. For example, a 800-wide target and a 400-wide popup
      // give x = 200.
      var placement2 = new CustomPopupPlacement(new Point(
          (targetSize.Width - popupSize.Width) / 2,
          -popupSize.Height - 10),
        PopupPrimaryAxis.Vertical);

      return new[] {placement1, placement2};
    }

    //Place the messages at the bottom by default
    private CustomPopupPlacement[] GetPopupPlacementMessageHistory(Size popupSize, Size targetSize, Point offset)
    {
      //Try bottom screen first
      var placement1 = new CustomPopupPlacement(new Point(
          targetSize.Width - popupSize.Width - 10,
          targetSize.Height + 10),
        PopupPrimaryAxis.Vertical);
      // Placements 1 and 2 align the popup's right edge 10 px inside the target's right edge,
      // below and above it. Placements 3 and 4 align its left edge 10 px in.
      var placement2 = new CustomPopupPlacement(new Point(
          targetSize.Width - popupSize.Width - 10,
          -popupSize.Height - 10),
        PopupPrimaryAxis.Horizontal);

      //Then left and right, check the top is on screen
      var placement3 = new CustomPopupPlacement(new Point(
          10,
          targetSize.Height + 10),
        PopupPrimaryAxis.Vertical);
      var placement4 = new CustomPopupPlacement(new Point(
          10,
          -popupSize.Height - 10),
        PopupPrimaryAxis.Horizontal);

      // WPF takes the first placement in this order that fits on screen. Above and left-aligned is
      // tried first, then below and left-aligned, then above and right-aligned, then below and
      // right-aligned.
      return new[] {placement4, placement3, placement2, placement1};
    }

    //Place the messages at the bottom by default
    private CustomPopupPlacement[] GetPopupPlacementDocumentSummary(Size popupSize, Size targetSize, Point offset)
    {
      // The document button's top-left corner is converted into statusBarMain coordinates, so the
      // popup can be centred over that button.
      var transform = buttomDocument
        .TransformToAncestor(statusBarMain)
        .Transform(new Point(0, 0));

      // The popup is centred on the button. For example, a button at x 300 and 100 wide with a
      // 400-wide popup gives x = 300 - (400 - 100) / 2 = 150.
      var placement1 = new CustomPopupPlacement(new Point(
          transform.X - (popupSize.Width - buttomDocument.ActualWidth) / 2,
          targetSize.Height + 10),
        PopupPrimaryAxis.Vertical);
      var placement2 = new CustomPopupPlacement(new Point(
          transform.X - (popupSize.Width - buttomDocument.ActualWidth) / 2,
          -popupSize.Height - 10),
        PopupPrimaryAxis.Horizontal);

      //Then left and right, check the top is on screen
      var placement3 = new CustomPopupPlacement(new Point(
          10,
          targetSize.Height + 10),
        PopupPrimaryAxis.Vertical);
      var placement4 = new CustomPopupPlacement(new Point(
          10,
          -popupSize.Height - 10),
        PopupPrimaryAxis.Horizontal);

      // The order tries above the button first, then above at the left edge, then below the
      // button, then below at the left edge.
      return new[] {placement2, placement4, placement1, placement3};
    }

    //Place the messages at the bottom by default
    private CustomPopupPlacement[] GetPopupPlacementRangeSummary(Size popupSize, Size targetSize, Point offset)
    {
      //Try bottom screen first
      var placement1 = new CustomPopupPlacement(new Point(
          targetSize.Width - popupSize.Width - 10,
          targetSize.Height + 10),
        PopupPrimaryAxis.Vertical);
      var placement2 = new CustomPopupPlacement(new Point(
          targetSize.Width - popupSize.Width - 10,
          -popupSize.Height - 10),
        PopupPrimaryAxis.Horizontal);

      //Then left and right, check the top is on screen
      var placement3 = new CustomPopupPlacement(new Point(
          10,
          targetSize.Height + 10),
        PopupPrimaryAxis.Vertical);
      var placement4 = new CustomPopupPlacement(new Point(
          10,
          -popupSize.Height - 10),
        PopupPrimaryAxis.Horizontal);

      // The same points as the message-history popup, tried in this order: above right-aligned,
      // above left-aligned, below right-aligned, below left-aligned.
      return new[] {placement2, placement4, placement1, placement3};
    }



    private bool ActivateGrid_Handler(object sender, MsgActivateArea message)
    {
      if (message.Area == ActivationArea.Grid)
      {
        // Focus is queued at Loaded priority, so it runs after pending layout and the target
        // control can receive it.
        Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new System.Action(() =>
          {
            FocusHelper.FindAndFocusChild(superPanel);
          }
        ));

        return true;
      }

      if (message.Area == ActivationArea.Panel)
      {
        Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new System.Action(() =>
          {
            FocusHelper.FindAndFocusChild(subPanel);
          }
        ));

        return true;
      }

      // Areas other than Grid and Panel are not handled here.
      return false;
    }

    private void FocusTabControl(TabControl tabControl)
    {
      if (tabControl == null)
        return;
      var model = tabControl.SelectedItem;

      // The page's control is the UserControl in the tab control's visual tree whose DataContext
      // is the selected page model. If none is found yet, focus is left unchanged.
      var pageControl = tabControl
        .FindVisualChildren<UserControl>(child => (child as FrameworkElement)?.DataContext == model)
        .FirstOrDefault();
      if (pageControl != null)
        Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new System.Action(() => { pageControl.Focus(); }));
    }



    private void QuickAccess_ButtonAdd(RoutedUICommand command)
    {
      // The button is wrapped in a checked QuickAccessMenuItem, so it shows on the toolbar with
      // its tick set. Its header and icon come from the command itself.
      var item = new QuickAccessMenuItem();
      var button = new Fluent.Button
      {
        Command = command,
        Header = command.Text,
        Icon = CommandToImageSmallConverter.FetchIcon(command)
      };

      //Show tickbox and ensure it is checked
      item.IsChecked = true;
      item.Target = button;

      ribbon.QuickAccessItems.Add(item);
    }

    private string QuickAccess_CommandName(UIElement menuItem)
    {
      if (menuItem is ButtonBase button && button.Command is RoutedUICommand command)
        return command.Name;
      // Only a RoutedUICommand's Name can be stored and resolved again.
      return null; //The only command we support is RoutedUICommand.
    }

    /// <summary>
    /// The same filter is applied on save and on load, so the Save, Undo and Redo entries are never
    /// duplicated from settings.
    /// </summary>
    private bool QuickAccess_Include(string name)
    {
      //Fixed names
      if (
        string.IsNullOrEmpty(name) ||
        name == DocumentCommands.DocumentSave.Name ||
        name == ApplicationCommands.Undo.Name ||
        name == ApplicationCommands.Redo.Name
      )
        return false;

      //Custom commands
      return true;
    }

    /// <summary>
    /// Returns null for an excluded name or for one CommandMacros cannot find, and Window_Loaded
    /// skips those.
    /// </summary>
    private RoutedUICommand QuickAccess_Resolve(string name)
    {
      if (!QuickAccess_Include(name))
        return null;

      //Try to resolve it - if not then return null
      return CommandMacros.FindCommand(name);
    }
  }
}
