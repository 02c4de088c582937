/*
 * Defines the routed commands of the data panel. Four of them step between matching cells (first,
 * previous, next, last), and three apply or refresh the panel's current activity on the selection
 * or on the whole document. Each command is created in the static constructor with two labels, the
 * owning type, an image resource key and help text. CommandMacros collects them by passing
 * typeof(PanelCommands) to CommandHelper.GetCommands.
 */
using WelmeLio.Core.WPFGUI.Command.Model;

namespace DataEdit.WPFGUI.Commands
{


    /// <summary>
    /// A commands for the DataEdit Panel
    /// </summary>
    public static class PanelCommands
    {
        /// <summary>
        /// DataPanel Moveto First Command
        /// </summary>
        public static RoutedRPSCommand PanelMoveFirst;

        /// <summary>
        /// DataPanel Moveto Previous Command
        /// </summary>
        public static RoutedRPSCommand PanelMovePrevious;

        /// <summary>
        /// DataPanel Moveto Next Command
        /// </summary>
        public static RoutedRPSCommand PanelMoveNext;

        /// <summary>
        /// DataPanel Moveto Last Command
        /// </summary>
        public static RoutedRPSCommand PanelMoveLast;

        /// <summary>
        /// DataPanel Update Selected Command
        /// </summary>
        public static RoutedRPSCommand PanelUpdateSelected;


        /// <summary>
        /// DataPanel Update Document Command
        /// </summary>
        public static RoutedRPSCommand PanelUpdateAll;

        /// <summary>
        /// DataPanel Refresh Document Command
        /// </summary>
        public static RoutedRPSCommand PanelRefresh;


        /// <summary>
        /// Runs once, before any of these static fields is first read, so callers never see a field
        /// still null or a command without its image and help text.
        /// </summary>
        static PanelCommands()
        {
            // The four move commands form a first/previous/next/last set over matching cells, and
            // each has its own image key.
            PanelMoveFirst = new RoutedRPSCommand("Find First Match", "Panel : Move - First", typeof(PanelCommands));
            PanelMoveFirst.ImageResource = "action-goto-first-filled";
            PanelMoveFirst.HelpText = "Find the first matching cell.";


            PanelMovePrevious = new RoutedRPSCommand("Find Previous Match", "Panel : Move - Previous", typeof(PanelCommands));
            PanelMovePrevious.ImageResource = "media-goto-previous";
            PanelMovePrevious.HelpText = "Find the previous matching cell.";


            PanelMoveNext = new RoutedRPSCommand("Find Next Match", "Panel : Move - Next", typeof(PanelCommands));
            PanelMoveNext.ImageResource = "media-goto-next";
            PanelMoveNext.HelpText = "Find the next matching cell.";


            PanelMoveLast = new RoutedRPSCommand("Find Last Match", "Panel : Move - Last", typeof(PanelCommands));
            PanelMoveLast.ImageResource = "action-goto-last-filled";
            PanelMoveLast.HelpText = "Find the last matching cell.";


            // The selection and whole-document updates share the "execute" image and differ only
            // in their labels and help text.
            PanelUpdateSelected = new RoutedRPSCommand("Update Current Selection", "Panel : Update Selected", typeof(PanelCommands));
            PanelUpdateSelected.ImageResource = "execute";
            PanelUpdateSelected.HelpText = "Update the selected with the current Panels activity.";


            PanelUpdateAll = new RoutedRPSCommand("Update Current Document", "Panel : Update All", typeof(PanelCommands));
            PanelUpdateAll.ImageResource = "execute";
            PanelUpdateAll.HelpText = "Update the document with the current Panels activity.";

            // Refresh uses the "find" image rather than the "execute" image of the two update
            // commands above it.
            PanelRefresh = new RoutedRPSCommand("Refresh Current", "Panel : Refresh", typeof(PanelCommands));
            PanelRefresh.ImageResource = "find";
            PanelRefresh.HelpText = "Refresh the document with the current Panels activity.";

        }

    }
}
