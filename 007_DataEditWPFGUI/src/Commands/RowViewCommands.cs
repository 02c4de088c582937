using WelmeLio.Core.WPFGUI.Command.Model;

namespace DataEdit.WPFGUI.Commands
{
    /// <summary>
    /// A commands for the View Rows
    /// </summary>
    public static class RowViewCommands
    {

        /// <summary>
        /// DataEdit Row View Add to Construct Command - 'Selected Rows in the new Construct'
        /// </summary>
        public static RoutedRPSCommand RowsAddConstruct;

        /// <summary>
        /// DataEdit Row View Add to Construct Command - 'Selected Rows in the new first Construct'
        /// </summary>
        public static RoutedRPSCommand RowsAddConstructFirst;

        /// <summary>
        /// DataEdit Row View Remove Command - 'Selected Rows from View'
        /// </summary>
        public static RoutedRPSCommand RowsRemove;

        /// <summary>
        /// DataEdit Row View Remove Command - 'Empty Rows from View'
        /// </summary>
        public static RoutedRPSCommand RowsRemoveEmpty;

        /// <summary>
        /// DataEdit Row View Remove Command - 'Duplicate Rows from View'
        /// </summary>
        public static RoutedRPSCommand RowsRemoveDuplicate;

        /// <summary>
        /// DataEdit Row View Remove Command - 'Remove All Rows from View'
        /// </summary>
        public static RoutedRPSCommand RowsRemoveAll;

        /// <summary>
        /// DataEdit Row View Freeze Command - 'Freeze all Rows before and including the selected Row'
        /// </summary>
        public static RoutedRPSCommand RowsViewFreeze;

        /// <summary>
        /// DataEdit Row View UnFreeze Command - 'Remove all frozen Rows'
        /// </summary>
        public static RoutedRPSCommand RowsViewUnFreeze;
        /// <summary>
        /// Every command here has the "Rows View:" name prefix, which keeps them grouped apart from
        /// the RowCommands entries in the sorted command list.
        /// </summary>
        static RowViewCommands()
        {

            // Both Add commands use the same icon; one always creates a new Construct view and the
            // other adds to the first one already open.
            RowsAddConstruct = new RoutedRPSCommand("Add Rows to Construct", "Rows View: Add - Construct", typeof(RowViewCommands));
            RowsAddConstruct.ImageResource = "cells-row-add";
            RowsAddConstruct.HelpText = "Add the selected Rows from the current view to a new Construct view.";

            RowsAddConstructFirst = new RoutedRPSCommand("Add Rows to First Construct", "Rows View: Add - Construct (First)", typeof(RowViewCommands));
            RowsAddConstructFirst.ImageResource = "cells-row-add";
            RowsAddConstructFirst.HelpText = "Add the selected Rows from the current view to the first open Construct view.";


            // The remove commands change only the current view; the Delete commands in RowCommands
            // are the ones that act on the document.
            RowsRemove = new RoutedRPSCommand("Remove View Rows", "Rows View: Remove", typeof(RowViewCommands));
            RowsRemove.ImageResource = "cells-row-cancel";
            RowsRemove.HelpText = "Remove the selected Rows from the current view.";


            // Empty and Duplicate share an icon here too, so only the text tells them apart.
            RowsRemoveEmpty = new RoutedRPSCommand("Remove Empty View Rows", "Rows View: Remove - Empty", typeof(RowViewCommands));
            RowsRemoveEmpty.ImageResource = "table-row-eye-no";
            RowsRemoveEmpty.HelpText = "Remove all the Rows containing no text from the current view.";


            RowsRemoveDuplicate = new RoutedRPSCommand("Remove Duplicate View Rows", "Rows View: Remove - Duplicate", typeof(RowViewCommands));
            RowsRemoveDuplicate.ImageResource = "table-row-eye-no";
            RowsRemoveDuplicate.HelpText = "Remove all the Rows that are duplicates of others from the current view.";


            RowsRemoveAll = new RoutedRPSCommand("Remove All View Rows", "Rows View: Remove - All", typeof(RowViewCommands));
            RowsRemoveAll.ImageResource = "table-row-filled-eye-no";
            RowsRemoveAll.HelpText = "Remove all Rows from the current view.";


            // Per its help text, Freeze is a toggle: running it on a row that is already frozen
            // unfreezes all rows, which overlaps with Unfreeze.
            RowsViewFreeze = new RoutedRPSCommand("Freeze Row", "Rows View: Freeze", typeof(RowViewCommands));
            RowsViewFreeze.ImageResource = "danger-cold";
            RowsViewFreeze.HelpText = "Freeze the Rows up to and including the selected Row in the current view, or remove all frozen Row(s) if the selected row is already frozen.";


            RowsViewUnFreeze = new RoutedRPSCommand("Unfreeze Rows", "Rows View: Unfreeze", typeof(RowViewCommands));
            RowsViewUnFreeze.ImageResource = "danger-cold-cancel";
            RowsViewUnFreeze.HelpText = "Remove all frozen Row(s).";
        }


    }
}
