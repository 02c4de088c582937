using DataEdit.WPFGUI.Constant;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.Shared;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.SubPanels.CellTools;
using WelmeLio.Core.Architecture.Context;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.Foundation.Extensions;
using WelmeLio.Core.MVVM.Command;
using WelmeLio.Core.WPFGUI.Messages;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using DataEdit.WPFGUI.Commands;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.ActivityDirect
{
    #region PanelActivityToolbox

    /// <summary>Code behind for control PanelActivityToolbox</summary>
    public partial class PanelActivityToolbox
    {
        /// <summary>
        /// Built once on first use and then reused, so the view always holds a single set of
        /// bindings.
        /// </summary>
        private CommandBindingCollection _commandBindings;

        /// <summary>Initializes a new instance of the <see cref="PanelActivityToolbox" /> class.</summary>
        public PanelActivityToolbox()
        {
            InitializeComponent();
            // The command bindings are placed on the control itself, so PanelUpdateSelected works
            // for commands routed from inside it.
            this.CommandBindings.AddRange(ViewCommandBindings);

            // Watch out for messages
            ((ZoneBase)ZoneApplication.Current).Mediator.Register<MsgShowIndex>(this, MsgShowIndex_Handler);

            // Watch for when the control is unloaded and take the opportunity to tidy up
            this.Unloaded += View_Unloaded;
        }

        #region Common Code
        // Common Code

        /// <summary>When the page is unloaded</summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Args</param>
        private void View_Unloaded(object sender, RoutedEventArgs e)
        {
            // UnRegister for message
            ((ZoneBase)ZoneApplication.Current).Mediator.UnRegister(this);

            // Unload
            this.Unloaded -= View_Unloaded;

            // Restore the registration if the control is loaded again
            this.Loaded += View_Loaded;
        }

        /// <summary>When the page is loaded again after being unloaded</summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Args</param>
        private void View_Loaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= View_Loaded;

            // Watch out for messages
            ((ZoneBase)ZoneApplication.Current).Mediator.Register<MsgShowIndex>(this, MsgShowIndex_Handler);

            this.Unloaded += View_Unloaded;
        }

        #endregion

        #region Module Code
        // Module Code

        /// <summary>Gets the context.</summary>
        public PanelActivityToolboxModel ViewModel => DataContext as PanelActivityToolboxModel;

        /// <summary>
        /// Gets the command bindings placed on this content control, mapping the panel
        /// commands onto the view model.
        /// </summary>
        public CommandBindingCollection ViewCommandBindings
        {
            get
            {
                if (_commandBindings == null) {

                    // The view model is read when each command runs rather than here, so a
                    // DataContext set later, or a changed one, is still honoured. A null view
                    // model passes a null command.
                    _commandBindings = new CommandBindingCollection()
                    {
                new CommandBinding(DataEdit.WPFGUI.Commands.PanelCommands.PanelUpdateSelected,
                   (sender, args) => WelmeLio.Core.MVVM.Helper.CommandMap.Exceute(sender, args, this.ViewModel?.CommandUpdateSelected),
                   (sender, args) => WelmeLio.Core.MVVM.Helper.CommandMap.CanExceute(sender, args, this.ViewModel?.CommandUpdateSelected)),

                        };

                }
                return _commandBindings;
            }
        }


        //
        // Messages
        #region Message Handlers

        private bool MsgShowIndex_Handler(object sender, MsgShowIndex message)
        {
            // Items are matched by their Tag string, case-insensitively. A name with no matching
            // Tag leaves the selection unchanged.
            var listItem = listTools.Items.OfType<ListBoxItem>()
              .FirstOrDefault(item => String.Equals(item.Tag as string, message.Name, StringComparison.OrdinalIgnoreCase));
            if (listItem != null) {
                listItem.IsSelected = true;

                // Ensure it's visible
                listTools.Dispatcher.BeginInvoke(new Action(() => listTools.ScrollIntoView(listItem)), DispatcherPriority.Normal);
            }
            // Returns true whether or not an item matched.
            return true;
        }
        #endregion

        #endregion
    }
    #endregion
}
