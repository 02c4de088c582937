/*
 * Takes keyboard focus for this control shortly after it loads; once it unloads, both lifecycle
 * handlers are detached.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Block
{
    /// <summary>
    /// Interaction logic for Block_CellMoveOver.xaml
    /// </summary>
    public partial class Block_CellMoveOver : UserControl
    {
        #region Constructors

        public Block_CellMoveOver()
        {
            this.InitializeComponent();

            this.Loaded += Block_CellMoveThrough_Loaded;
            this.Unloaded += Block_CellMoveThrough_Unloaded;
        }

        #endregion

        #region Event Loaded & Unloaded

        private void Block_CellMoveThrough_Loaded(object sender, RoutedEventArgs e)
        {
            // The focus request is queued on the control's own dispatcher rather than made inside
            // Loaded, so it runs only after the current Loaded dispatch has finished.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal
                , new Action(() =>
                {
                    Keyboard.Focus(this);
                }));
        }

        private void Block_CellMoveThrough_Unloaded(object sender, RoutedEventArgs e)
        {
            // With both handlers removed, re-adding this same instance to the tree does not grab
            // focus again.
            this.Loaded -= Block_CellMoveThrough_Loaded;
            this.Unloaded -= Block_CellMoveThrough_Unloaded;
        }
        #endregion
    }
}
