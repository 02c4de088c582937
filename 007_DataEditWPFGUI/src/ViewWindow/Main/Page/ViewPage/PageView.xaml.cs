/*
 * Code-behind for a page view that positions and dismisses the popBlock popup. The constructor
 * copies ViewCommandBindings into the control's CommandBindings and installs GetPopupPlacement as
 * the popup's custom placement callback. That callback reads the activity panel height from the
 * bound PageViewModel so the lower placements stay clear of that panel. The key handler closes the
 * popup on non-navigation keys and asks the view model to activate the grid.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using WelmeLio.Core.MVVM;
using WelmeLio.Core.MVVM.EntityRelationship.Helper;
using DataEdit.WPFGUI.Messages;
using DataEdit.Engine.Actions.Constant.Execution;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.ViewPage
    {
    public partial class PageView : UserControl
        {
        #region Members

        /// <summary>
        /// Margin, in device-independent units, kept between the popup and the target's edges.
        /// </summary>
        private const double SPACER = 25;

        private CommandBindingCollection _commandBindings;

        #endregion Members
        #region Constructors

        public PageView( )
            {
            InitializeComponent( );

            // AddRange copies the bindings held at this moment, so bindings added to
            // ViewCommandBindings later do not reach CommandBindings.
            this.CommandBindings.AddRange( ViewCommandBindings );
            popBlock.CustomPopupPlacementCallback = new CustomPopupPlacementCallback( GetPopupPlacement );
            }

        #endregion Constructors
        #region Properties
        
        // Uses
        public new PageViewModel    ViewModel           => DataContext as PageViewModel;

        #endregion Properties
        #region Visual Properties
        
        //! Critical. This is the WPF way to Bind Commands to Presentation actions of various types. Not functional binding like MVVMLight
        public CommandBindingCollection ViewCommandBindings
            {
            get
                {
                if( _commandBindings == null )
                    _commandBindings = new CommandBindingCollection( );

                return _commandBindings;
                }
            }

        #endregion
        #region Methods
        #region Private Methods

        private CustomPopupPlacement [] GetPopupPlacement(Size popupSize, Size targetSize, Point offset)
            {
            // Lift for the two lower placements only; it stays 0 when there is no view model or
            // current view, or when the height is Auto or star rather than absolute pixels.
            double shiftUp = 0;

            var activityPanelHeight = ViewModel?.ViewCurrent?.ActivityPanelHeight;
            if (activityPanelHeight != null)
                {
                if (activityPanelHeight.Value.IsAbsolute)
                    {
                    shiftUp = activityPanelHeight.Value.Value + 15;
                    }
                }

            // Offsets are measured from the target's top-left corner; an 800x600 target, a 200x100
            // popup and a 100-pixel panel (shiftUp 115) give (575, 360), which is lower right and
            // above the panel.
            var topRight = new CustomPopupPlacement(
                new Point(targetSize.Width - popupSize.Width - SPACER, targetSize.Height - popupSize.Height - shiftUp - SPACER),
                PopupPrimaryAxis.Vertical
                );

            var rightTop = new CustomPopupPlacement(
                new Point(targetSize.Width - popupSize.Width - SPACER, SPACER ),
                PopupPrimaryAxis.Horizontal
                );

            var bottomLeft = new CustomPopupPlacement(
                new Point(SPACER, targetSize.Height - popupSize.Height - shiftUp - SPACER),
                PopupPrimaryAxis.Vertical
                );

            var leftBottom = new CustomPopupPlacement(
                new Point(SPACER, SPACER),
                PopupPrimaryAxis.Horizontal
                );

            // WPF tries these placements in array order: upper right first, then lower right,
            // lower left and upper left.
            return new[] { rightTop, topRight, bottomLeft, leftBottom};
            }

        #endregion Private Methods
        #region Command / Event Handlers

        private void popBlock_PreviewKeyDown(object sender, KeyEventArgs e)
            {
            if( popBlock.IsOpen )
                {
                // Navigation keys leave the popup open; any other key closes it, is marked handled
                // and sends a message to all scopes to activate the grid.
                switch( e.Key )
                    {
                    case Key.PageUp:
                    case Key.PageDown:
                    case Key.End:
                    case Key.Home:
                    case Key.Left:
                    case Key.Up:
                    case Key.Right:
                    case Key.Down:

                        break;

                    default:
                        popBlock.IsOpen = false;
                        e.Handled = true;

                        ViewModel?.SendMessageScopeAll( ( ) => new MsgActivateArea( ActivationArea.Grid ) );

                        break;
                    }
                }
            }

        #endregion Command / Event Handlers
        #endregion Methods
        }
    }
