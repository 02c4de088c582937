/*
 * Code-behind for a document page that positions its popBlock popup with a custom placement
 * callback and dismisses it from the keyboard. The view model is read from DataContext on every
 * access, so it stays null until a PageDocumentModel is assigned. When the popup closes, the view
 * model's BlockPanel is reset.
 */
using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.WPFGUI.Messages;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Constants;
using WelmeLio.Core.MVVM.EntityRelationship.Helper;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document
{
    public partial class PageDocumentMulti : UserControl
    {
        private CommandBindingCollection? _commandBindings;

        public PageDocumentModel? ViewModel => this.DataContext as PageDocumentModel;
        /// <summary>
        /// Created on first access. The constructor reads it once and adds its entries to the
        /// control's CommandBindings.
        /// </summary>
        public CommandBindingCollection ViewCommandBindings => _commandBindings ?? (_commandBindings = new CommandBindingCollection());

        public PageDocumentMulti()
        {
            InitializeComponent();

            this.CommandBindings.AddRange(ViewCommandBindings);

            popBlock.CustomPopupPlacementCallback = new CustomPopupPlacementCallback(GetPopupPlacement);
        }
        /// <summary>
        /// WPF tries these candidates in array order and uses the first one that fits on screen.
        /// Each candidate keeps a 25-pixel margin from the target's edges.
        /// </summary>
        private CustomPopupPlacement[] GetPopupPlacement(Size popupSize, Size targetSize, Point offset)
        {
            double height = 0;
            
            // Only an absolute (pixel) panel height lifts the bottom placements, by that height
            // plus 15. Star or Auto sizing leaves height at 0. Example: for a 800x600 target, a
            // 200x100 popup and a 150 panel, height is 165 and rightEnd lands at (575, 310).
            if (ViewModel?.ViewCurrent?.ActivityPanelHeight is GridLength gridLength)
            {
                if (gridLength.IsAbsolute)
                    height = gridLength.Value + 15;
            }

            CustomPopupPlacement rightEnd = new(new Point(
                targetSize.Width - popupSize.Width - 25,
                targetSize.Height - popupSize.Height - height - 25),
                PopupPrimaryAxis.Vertical);

            CustomPopupPlacement topRight = new(new Point(
               targetSize.Width - popupSize.Width - 25,
               25),
                PopupPrimaryAxis.Horizontal);

            CustomPopupPlacement LeftBottom = new(new Point(
               25,
               targetSize.Height - popupSize.Height - height - 25),
                PopupPrimaryAxis.Vertical);

            CustomPopupPlacement LeftTop = new(new Point(
                                25,
                                25),
                                PopupPrimaryAxis.Horizontal);

            return [topRight, rightEnd, LeftBottom, LeftTop];
        }

        /// <summary>
        /// A closed block panel is no longer the page's, so the next command that opens one opens
        /// it again (the page's BlockPanel opens the popup).
        /// </summary>
        private void popBlock_Closed(object sender, System.EventArgs e)
        {
            if (ViewModel != null)
            {
                ViewModel.BlockPanel = BlockPanelType.None;
            }
            // Removes the local false that the key handler wrote, so that value no longer
            // overrides whatever else sets IsOpen.
            popBlock.ClearValue(Popup.IsOpenProperty);
        }

        private void popBlock_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (popBlock.IsOpen)
            {
                switch (e.Key)
                {
                    // Navigation keys pass through to the popup's content.
                    case Key.Left:
                    case Key.Right:
                    case Key.Up:
                    case Key.Down:
                    case Key.Home:
                    case Key.End:
                    case Key.PageDown:
                    case Key.PageUp:
                        break;
                    // Any other key closes the popup, which raises Closed. The key is marked
                    // handled, and a message to all scopes returns activation to the grid.
                    default:
                        popBlock.IsOpen = false;
                        e.Handled = true;

                        ViewModel?.SendMessageScopeAll(() =>
                        {
                            return new MsgActivateArea(ActivationArea.Grid);
                        });
                        break;
                }
            }
        }
    }
}
