/*
 * Takes keyboard focus for this control shortly after it loads, and detaches both lifecycle
 * handlers when it unloads.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Block
{
    /// <summary>
    /// Interaction logic for Block_CellShift.xaml
    /// </summary>
    public partial class Block_CellShift : UserControl
    {
        #region Constructors

        public Block_CellShift()
        {
            this.InitializeComponent();

            this.Loaded += Block_CellMoveThrough_Loaded;
            this.Unloaded += Block_CellMoveThrough_Unloaded;
        }

        #endregion

        #region Event Loaded & Unloaded

        private void Block_CellMoveThrough_Loaded(object sender, RoutedEventArgs e)
        {
            // The focus request is queued at Normal priority on the application dispatcher, so it
            // runs after the Loaded handler returns; Application.Current must be set.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal
                , new Action(() =>
                {
                    Keyboard.Focus(this);
                }));
        }

        private void Block_CellMoveThrough_Unloaded(object sender, RoutedEventArgs e)
        {
            // Detaching here means the control takes focus only on its first load.
            this.Loaded -= Block_CellMoveThrough_Loaded;
            this.Unloaded -= Block_CellMoveThrough_Unloaded;
        }

        #endregion

    }
}
