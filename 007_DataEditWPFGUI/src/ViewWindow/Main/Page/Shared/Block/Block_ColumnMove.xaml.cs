/*
 * Code-behind for a user control that asks for keyboard focus once it is loaded and detaches its
 * own load and unload handlers on the first unload.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Block;

/// <summary>
/// Interaction logic for Block_ColumnMove.xaml
/// </summary>
public partial class Block_ColumnMove : UserControl
{
  public Block_ColumnMove()
  {
    InitializeComponent();

    this.Loaded += Block_CellMoveThrough_Loaded;
    this.Unloaded += Block_CellMoveThrough_Unloaded;
  }


  private void Block_CellMoveThrough_Loaded(object sender, RoutedEventArgs e)
  {
    // The focus call is queued on the dispatcher rather than made directly, so it runs after this
    // Loaded event has finished.
    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
    {
      Keyboard.Focus(this);
    }));
  }


  private void Block_CellMoveThrough_Unloaded(object sender, RoutedEventArgs e)
  {
    // After both handlers are removed, loading this same instance again no longer requests focus.
    this.Loaded -= Block_CellMoveThrough_Loaded;
    this.Unloaded -= Block_CellMoveThrough_Unloaded;
  }
}
