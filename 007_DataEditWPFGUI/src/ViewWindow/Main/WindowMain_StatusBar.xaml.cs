/*
 * Connects the status bar's history and summary buttons to the current document and supplies
 * screen positions for their popups. The constructor hooks each popup's
 * CustomPopupPlacementCallback to a placement method. WPF calls that method when placing the popup
 * and tries the returned placements in array order, so the order sets the preference. Each
 * placement is an offset from the target's top-left corner, kept 10 units clear of the target's
 * edge, and both range summary popups share one method.
 */
using DataEdit.WPFGUI.ViewWindow.Main.Control;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace DataEdit.WPFGUI.ViewWindow.Main
{
    /// <summary>
    /// Interaction logic for WindowMain_StatusBar.xaml
    /// </summary>
    public partial class WindowMain_StatusBar : UserControl
    {
        public WindowMain_StatusBar()
        {
            InitializeComponent();

            // Tie in our custom placement callbacks
            popupMessageHistory.CustomPopupPlacementCallback = (popupSize, targetSize, offset) => { return GetPopupPlacementMessageHistory(popupSize, targetSize, offset); };

            // This callback also receives the named status bar and document button, because its
            // placement is centred on the button's position within the status bar.
            popupDocumentSummary.CustomPopupPlacementCallback = (popupSize, targetSize, offset) => { return GetPopupPlacementDocumentSummary(statusBarMain, buttomDocument, popupSize, targetSize, offset); };

            popupRangeSummaryText.CustomPopupPlacementCallback = (popupSize, targetSize, offset) => { return GetPopupPlacementRangeSummary(popupSize, targetSize, offset); };

            popupRangeSummaryNumbers.CustomPopupPlacementCallback = (popupSize, targetSize, offset) => { return GetPopupPlacementRangeSummary(popupSize, targetSize, offset); };
        }

        public WindowMainBaseModel ViewModel => DataContext as WindowMainBaseModel;        // Nice easy access to view model

        #region // Button Handling
        //////////////////////////////
        /// <summary>
        /// Message History Button updates
        /// </summary>
        private void buttomMessageHistory_Click(object sender, RoutedEventArgs e)
        {
            // Does nothing when there is no view model or no current document; the other three
            // buttons follow the same pattern for their own popups.
            ViewModel?.DocumentCurrent?.ShowMessageHistoryPopup(true);
        }

        /// <summary>
        /// Document Summary Button updates
        /// </summary>
        private void buttomDocument_Click(object sender, RoutedEventArgs e)
        {
            ViewModel?.DocumentCurrent?.ShowDocumentSummaryPopup(true);
        }

        /// <summary>
        /// Range Summary Text Button updates
        /// </summary>
        private void buttomSummaryText_Click(object sender, RoutedEventArgs e)
        {
            ViewModel?.DocumentCurrent?.ShowRangeSummaryTextPopup(true);
        }

        /// <summary>
        /// Range Summary Numbers Button updates
        /// </summary>
        private void buttomSummaryNumbers_Click(object sender, RoutedEventArgs e)
        {
            ViewModel?.DocumentCurrent?.ShowRangeSummaryNumbersPopup(true);
        }
        #endregion

        #region // Service/Callback Handlers
        //////////////////////////////
        /// <summary>
        /// Work out our custom popup menu placement
        /// </summary>
        protected CustomPopupPlacement[] GetPopupPlacementMessageHistory(Size popupSize, Size targetSize, Point offset)
        {
            // Below means y = target height + 10 and above means y = −popup height − 10; left puts
            // the popup 10 units in from the target's left edge, right puts its right edge 10
            // units in from the target's right edge. For a 200×24 target and a 150×80 popup:
            // bottom-left (10, 34), top-left (10, −90), bottom-right (40, 34), top-right (40,
            // −90).
            CustomPopupPlacement iBottomLeft   = new CustomPopupPlacement(new Point(0 + 10,                             0 + targetSize.Height + 10),   PopupPrimaryAxis.Vertical);
            CustomPopupPlacement iTopLeft      = new CustomPopupPlacement(new Point(0 + 10,                             0 - popupSize.Height - 10),    PopupPrimaryAxis.Horizontal);
            CustomPopupPlacement iBottomRight  = new CustomPopupPlacement(new Point(0 + targetSize.Width - popupSize.Width - 10, 0 + targetSize.Height + 10), PopupPrimaryAxis.Vertical);
            CustomPopupPlacement iTopRight     = new CustomPopupPlacement(new Point(0 + targetSize.Width - popupSize.Width - 10, 0 - popupSize.Height - 10), PopupPrimaryAxis.Horizontal);

            // Top-left is tried first, then bottom-left, then the right-hand pair.
            return (new[] { iTopLeft, iBottomLeft, iTopRight, iBottomRight });
        }

        /// <summary>
        /// Work out our custom popup menu placement
        /// </summary>
        protected CustomPopupPlacement[] GetPopupPlacementDocumentSummary(StatusBar statusBarMain, Button buttomDocument, Size popupSize, Size targetSize, Point offset)
        {
            // Centre the popup over the document button where possible
            Point iButtonOffset = buttomDocument.TransformToAncestor(statusBarMain).Transform(new Point(0,0));
            // x shifts the popup left by half the width difference so its centre lines up with the
            // button's. For a button at X 300 that is 100 wide and a 200-wide popup, x = 300 − 50
            // = 250, so the popup spans 250–450 around the button's centre at 350.
            CustomPopupPlacement iBottomLeft  = new CustomPopupPlacement(new Point(iButtonOffset.X - (popupSize.Width - buttomDocument.ActualWidth)/2,  0 + targetSize.Height + 10),   PopupPrimaryAxis.Vertical);
            CustomPopupPlacement iTopLeft     = new CustomPopupPlacement(new Point(iButtonOffset.X - (popupSize.Width - buttomDocument.ActualWidth)/2,  0 - popupSize.Height - 10),    PopupPrimaryAxis.Horizontal);
            // These fallbacks drop the centring and sit 10 units in from the target's left edge,
            // for both "right" names.
            CustomPopupPlacement iBottomRight = new CustomPopupPlacement(new Point(0 + 10,                                                                  0 + targetSize.Height + 10),   PopupPrimaryAxis.Vertical);
            CustomPopupPlacement iTopRight    = new CustomPopupPlacement(new Point(0 + 10,                                                                  0 - popupSize.Height - 10),    PopupPrimaryAxis.Horizontal);

            // The centred position above is preferred, then the left-aligned position above, and
            // only then the two below.
            return (new[] { iTopLeft, iTopRight, iBottomLeft, iBottomRight });
        }

        /// <summary>
        /// Work out our custom popup menu placement
        /// </summary>
        protected CustomPopupPlacement[] GetPopupPlacementRangeSummary(Size popupSize, Size targetSize, Point offset)
        {
            // Same offsets as the message history popup, but the returned order prefers the
            // right-hand side: top-right, top-left, bottom-right, then bottom-left.
            CustomPopupPlacement iBottomRight = new CustomPopupPlacement(new Point(0 + targetSize.Width - popupSize.Width - 10, 0 + targetSize.Height + 10), PopupPrimaryAxis.Vertical);
            CustomPopupPlacement iTopRight = new CustomPopupPlacement(new Point(0 + targetSize.Width - popupSize.Width - 10, 0 - popupSize.Height - 10), PopupPrimaryAxis.Horizontal);
            CustomPopupPlacement iBottomLeft = new CustomPopupPlacement(new Point(0 + 10, 0 + targetSize.Height + 10), PopupPrimaryAxis.Vertical);
            CustomPopupPlacement iTopLeft = new CustomPopupPlacement(new Point(0 + 10, 0 - popupSize.Height - 10), PopupPrimaryAxis.Horizontal);

            return (new[] { iTopRight, iTopLeft, iBottomRight, iBottomLeft });
        }
        #endregion
    }
}
