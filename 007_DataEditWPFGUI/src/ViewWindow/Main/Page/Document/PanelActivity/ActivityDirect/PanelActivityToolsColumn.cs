using DataEdit.WPFGUI.Constant;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.Shared;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.SubPanels.ColumnTools;
using WelmeLio.Core.Architecture.Context;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.Foundation.Extensions;
using WelmeLio.Core.MVVM.Command;
using WelmeLio.Core.WPFGUI.Messages;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.ActivityDirect
{
    #region PanelActivityToolsColumn

    /// <summary>Code behind for control PanelActivityToolsColumn</summary>
    public partial class PanelActivityToolsColumn
    {
        /// <summary>Initializes a new instance of the <see cref="PanelActivityToolsColumn" /> class.</summary>
        public PanelActivityToolsColumn()
        {
            // The list's ListBoxItems exist only after this, and the message handler below
            // searches them, so registration must follow it.
            this.InitializeComponent();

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
        public PanelActivityToolsColumnModel ViewModel => DataContext as PanelActivityToolsColumnModel;

        //
        // Messages
        #region Message Handlers

        private bool MsgShowIndex_Handler(object sender, MsgShowIndex message)
        {
            // Items are matched by their Tag string, case-insensitively, so "Column_Merge" finds
            // the item tagged "column_merge". A name with no matching Tag leaves the selection
            // unchanged.
            var listItem = listTools.Items.OfType<ListBoxItem>()
              .FirstOrDefault(item => String.Equals(item.Tag as string, message.Name, StringComparison.OrdinalIgnoreCase));
            if (listItem != null) {
                // Selecting the item may feed back into the view model's CurrentRuleCode through a
                // binding; the setter ignores an unchanged value, so this does not loop.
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
