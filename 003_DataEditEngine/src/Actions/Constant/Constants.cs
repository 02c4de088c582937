using System;

namespace DataEdit.Engine.Actions.Constant
{
    // How to mask out actions
    // 'None' - do not select any view or source
    // 'Grid' - select the current view
    // 'SuperPanel' - select the current view of the super panel can be N/A
    // 'SubPanel' - select the current view of the subordinate panel can be N/A
    // 'ActivityPanel' - select the current view of the schema panel can be N/A
    public enum ActivationArea { None=0, Grid=1, SuperPanel=2, SubPanel=3, ActivityPanel=4 }

    // Edit the current view or document
    public enum EditScope { Document = 0, Selection = 1 }

    // Apply a layout to the current view, document or all documents
    public enum LayoutApplicationScope { View = 0, Document = 1, AllDocuments = 2 }

    // Edit the current selection, document or all documents
    public enum EditScopeMulti { Document = 0, Selection = 1, AllDocuments = 2 }

    // messageBox style message type
    public enum MessageLevel { None=0, Information=1, Success=2, Warning=3, Error=4 }

    // Move cell cursor left/right
    public enum MovementCell { Up = 0, Down = 1, Left = 2, Right = 3 };

    // Move to first cell/left a page/right a page/ last cell
    public enum MovementHorizontal { First = 0, Left = 1, Right = 2, Last = 3 };

    // Move to top/up a page/down a page/bottom
    public enum MovementVirtical { Top = 0, Up = 1, Down = 2, Bottom = 3 };

    // Execute the command over current view or document
    public enum ProcessScope { Document = 0, Selection = 1 };

    // Elements of the editor that are to be refresed (bit flags)
    [Flags]
    public enum RefreshFlags
    {
        /// <summary>
        /// Bit flags: combine with | and test with &amp;, so None (0) must never be tested by
        /// &amp;.
        /// </summary>
        None = 0,
        StructureChange = 1,
        RefreshClipboard = 2,
        RefreshConfiguration = 4,
        CheckDocument = 8,
        MemoryClean = 16,
    };

    // How to fill cells
    public enum FillCalulation { TextLength = 0, WordCount = 1, CharacterCount = 2 };

    // The selection scope that the new selection will have
    public enum SelectionScope { All = 0, None = 1, Cell = 2, Column = 3, Row = 4 };

    // Set the zoom level in/out/reset
    public enum ZoomDirection { In = 0, Out = 1, Reset = 2 };

    // Where to place text within cells
    public enum CellPlacement { BeforePosition = 0, AfterPosition = 1, Append = 2, Overwrite = 3, OverwriteTransparent = 4 };

    // How to deal with a missing value in a lookup
    public enum LookupMissing { Leave = 0, Default = 1};
}
