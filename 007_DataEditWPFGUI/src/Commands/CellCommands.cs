/*
 * Declares the routed commands for editing grid cells as static fields and builds them all in one
 * static constructor. Apart from edit, append and clear, they form families of one operation in
 * four directions: insert, delete, fill, fill empty, remove duplicate, duplicate from, duplicate
 * to, shift, rotate, move through and move over. The last four families also have a "Show" command
 * whose second string starts with "Move Panel:" rather than "Cells:". Each command gets a label, a
 * "Group: Action" string, this class as owner type, an image key and help text, and most help
 * texts are empty. Callers see the fields filled because the runtime runs the static constructor
 * before the first access to any field.
 */
using WelmeLio.Core.WPFGUI.Command.Model;

namespace DataEdit.WPFGUI.Commands 
{
  /// <summary>
  /// Holds no instance state; the fifty-one public static fields are the whole interface, and each
  /// is assigned exactly once in the static constructor.
  /// </summary>
  public static class CellCommands
  {
    /// <summary>
    /// Both edit commands start cell editing on the selection; per their help texts, Overwrite
    /// starts with the content selected and Append places the position at the end of the content.
    /// </summary>
    public static RoutedRPSCommand CellsEditOverwrite;
    public static RoutedRPSCommand CellsEditAppend;
    /// <summary>
    /// Clears cell content without shifting neighbouring cells, unlike the Delete family below.
    /// </summary>
    public static RoutedRPSCommand CellsClear;
    /// <summary>
    /// Insert family: one command per direction the surrounding cells shift in to make room.
    /// </summary>
    public static RoutedRPSCommand CellsInsertShiftUp;
    public static RoutedRPSCommand CellsInsertShiftDown;
    public static RoutedRPSCommand CellsInsertShiftLeft;
    public static RoutedRPSCommand CellsInsertShiftRight;
    /// <summary>
    /// Delete family: one command per direction the remaining cells shift in to close the gap.
    /// </summary>
    public static RoutedRPSCommand CellsDeleteShiftUp;
    public static RoutedRPSCommand CellsDeleteShiftDown;
    public static RoutedRPSCommand CellsDeleteShiftLeft;
    public static RoutedRPSCommand CellsDeleteShiftRight;
    /// <summary>
    /// Fill-copy family: the direction names which way content is copied across the selection.
    /// </summary>
    public static RoutedRPSCommand CellsFillCopyUp;
    public static RoutedRPSCommand CellsFillCopyDown;
    public static RoutedRPSCommand CellsFillCopyLeft;
    public static RoutedRPSCommand CellsFillCopyRight;
    /// <summary>
    /// Fill-empty family: like fill-copy, but by name limited to empty cells.
    /// </summary>
    public static RoutedRPSCommand CellsFillEmptyUp;
    public static RoutedRPSCommand CellsFillEmptyDown;
    public static RoutedRPSCommand CellsFillEmptyLeft;
    public static RoutedRPSCommand CellsFillEmptyRight;
    /// <summary>
    /// Remove-duplicate family in four directions.
    /// </summary>
    public static RoutedRPSCommand CellsRemoveDuplicateUp;
    public static RoutedRPSCommand CellsRemoveDuplicateDown;
    public static RoutedRPSCommand CellsRemoveDuplicateLeft;
    public static RoutedRPSCommand CellsRemoveDuplicateRight;
    /// <summary>
    /// Duplicate-from family names the side the content is taken from, while the duplicate-to
    /// family below names the side it is written to.
    /// </summary>
    public static RoutedRPSCommand CellsDuplicateFromAbove;
    public static RoutedRPSCommand CellsDuplicateFromBelow;
    public static RoutedRPSCommand CellsDuplicateFromLeft;
    public static RoutedRPSCommand CellsDuplicateFromRight;
    public static RoutedRPSCommand CellsDuplicateToAbove;
    public static RoutedRPSCommand CellsDuplicateToBelow;
    public static RoutedRPSCommand CellsDuplicateToLeft;
    public static RoutedRPSCommand CellsDuplicateToRight;
    /// <summary>
    /// Shift group: a Show command for the move panel followed by four directional commands; the
    /// rotate, move-through and move-over groups below use the same five-field layout.
    /// </summary>
    public static RoutedRPSCommand CellsShiftShow;
    public static RoutedRPSCommand CellsShiftUp;
    public static RoutedRPSCommand CellsShiftDown;
    public static RoutedRPSCommand CellsShiftLeft;
    public static RoutedRPSCommand CellsShiftRight;
    public static RoutedRPSCommand CellsRotateShow;
    public static RoutedRPSCommand CellsRotateUp;
    public static RoutedRPSCommand CellsRotateDown;
    public static RoutedRPSCommand CellsRotateLeft;
    public static RoutedRPSCommand CellsRotateRight;
    public static RoutedRPSCommand CellsMoveThroughShow;
    public static RoutedRPSCommand CellsMoveThroughUp;
    public static RoutedRPSCommand CellsMoveThroughDown;
    public static RoutedRPSCommand CellsMoveThroughLeft;
    public static RoutedRPSCommand CellsMoveThroughRight;
    public static RoutedRPSCommand CellsMoveOverShow;
    public static RoutedRPSCommand CellsMoveOverUp;
    public static RoutedRPSCommand CellsMoveOverDown;
    public static RoutedRPSCommand CellsMoveOverLeft;
    public static RoutedRPSCommand CellsMoveOverRight;

    /// <summary>
    /// Runs once, before the first access to any field. Each command must be constructed before its
    /// ImageResource and HelpText are set, since assigning a property through a still-null field
    /// throws and leaves the type unusable.
    /// </summary>
    static CellCommands() {
      // Both edit commands share the "rename" image key, so only their labels and help texts tell
      // them apart.
      CellCommands.CellsEditOverwrite                       = new RoutedRPSCommand("Edit Cells - Overwrite", "Cells: Edit Overwrite", typeof(CellCommands));
      CellCommands.CellsEditOverwrite.ImageResource         = "rename";
      CellCommands.CellsEditOverwrite.HelpText              = "Edit selected cells with content selected.";
      CellCommands.CellsEditAppend                          = new RoutedRPSCommand("Edit Cells - Append", "Cells: Edit Append", typeof(CellCommands));
      CellCommands.CellsEditAppend.ImageResource            = "rename";
      CellCommands.CellsEditAppend.HelpText                 = "Edit selected cells with position at the end of the content.";
      // Clear is one of four commands in this class with non-empty help text; the others are the
      // two edit commands and CellsMoveOverShow.
      CellCommands.CellsClear                               = new RoutedRPSCommand("Clear Cells", "Cells: Clear", typeof(CellCommands));
      CellCommands.CellsClear.ImageResource                 = "cells-select-group-eraser";
      CellCommands.CellsClear.HelpText                      = "Clear the content of the selected Cell(s).";
      // Help text is set to string.Empty explicitly instead of being left at whatever default the
      // command type gives, so every command ends with a non-null HelpText.
      CellCommands.CellsInsertShiftUp                       = new RoutedRPSCommand("Insert Cells and Shift Up", "Cells: Insert - Shift Up", typeof(CellCommands));
      CellCommands.CellsInsertShiftUp.ImageResource         = "cells-select-group-add";
      CellCommands.CellsInsertShiftUp.HelpText              = string.Empty;
      CellCommands.CellsInsertShiftDown                     = new RoutedRPSCommand("Insert Cells and Shift Down", "Cells: Insert - Shift Down", typeof(CellCommands));
      CellCommands.CellsInsertShiftDown.ImageResource       = "cells-select-group-add";
      CellCommands.CellsInsertShiftDown.HelpText            = string.Empty;
      CellCommands.CellsInsertShiftLeft                     = new RoutedRPSCommand("Insert Cells and Shift Left", "Cells: Insert - Shift Left", typeof(CellCommands));
      CellCommands.CellsInsertShiftLeft.ImageResource       = "cells-select-group-add";
      CellCommands.CellsInsertShiftLeft.HelpText            = string.Empty;
      CellCommands.CellsInsertShiftRight                    = new RoutedRPSCommand("Insert Cells and Shift Right", "Cells: Insert - Shift Right", typeof(CellCommands));
      CellCommands.CellsInsertShiftRight.ImageResource      = "cells-select-group-add";
      CellCommands.CellsInsertShiftRight.HelpText           = string.Empty;
      // The Delete family uses the "cells-select-group-cancel-2" image, as the Remove Duplicate
      // family does, so these eight commands share one icon.
      CellCommands.CellsDeleteShiftUp                       = new RoutedRPSCommand("Delete Cells and Shift Up", "Cells: Delete - Shift Up", typeof(CellCommands));
      CellCommands.CellsDeleteShiftUp.ImageResource         = "cells-select-group-cancel-2";
      CellCommands.CellsDeleteShiftUp.HelpText              = string.Empty;
      CellCommands.CellsDeleteShiftDown                     = new RoutedRPSCommand("Delete Cells and Shift Down", "Cells: Delete - Shift Down", typeof(CellCommands));
      CellCommands.CellsDeleteShiftDown.ImageResource       = "cells-select-group-cancel-2";
      CellCommands.CellsDeleteShiftDown.HelpText            = string.Empty;
      CellCommands.CellsDeleteShiftLeft                     = new RoutedRPSCommand("Delete Cells and Shift Left", "Cells: Delete - Shift Left", typeof(CellCommands));
      CellCommands.CellsDeleteShiftLeft.ImageResource       = "cells-select-group-cancel-2";
      CellCommands.CellsDeleteShiftLeft.HelpText            = string.Empty;
      CellCommands.CellsDeleteShiftRight                    = new RoutedRPSCommand("Delete Cells and Shift Right", "Cells: Delete - Shift Right", typeof(CellCommands));
      CellCommands.CellsDeleteShiftRight.ImageResource      = "cells-select-group-cancel-2";
      CellCommands.CellsDeleteShiftRight.HelpText           = string.Empty;
      // All eight fill commands, copy and empty, share "cells-select-group-brush-filled"; the
      // direction appears only in the two text arguments, for example "Fill Cells Bottom Up"
      // paired with "Cells: Fill - Copy Up".
      CellCommands.CellsFillCopyUp                          = new RoutedRPSCommand("Fill Cells Bottom Up", "Cells: Fill - Copy Up", typeof(CellCommands));
      CellCommands.CellsFillCopyUp.ImageResource            = "cells-select-group-brush-filled";
      CellCommands.CellsFillCopyUp.HelpText                 = string.Empty;
      CellCommands.CellsFillCopyDown                        = new RoutedRPSCommand("Fill Cells Top Down", "Cells: Fill - Copy Down", typeof(CellCommands));
      CellCommands.CellsFillCopyDown.ImageResource          = "cells-select-group-brush-filled";
      CellCommands.CellsFillCopyDown.HelpText               = string.Empty;
      CellCommands.CellsFillCopyLeft                        = new RoutedRPSCommand("Fill Cells Right to Left", "Cells: Fill - Copy Left", typeof(CellCommands));
      CellCommands.CellsFillCopyLeft.ImageResource          = "cells-select-group-brush-filled";
      CellCommands.CellsFillCopyLeft.HelpText               = string.Empty;
      CellCommands.CellsFillCopyRight                       = new RoutedRPSCommand("Fill Cells Left to Right", "Cells: Fill - Copy Right", typeof(CellCommands));
      CellCommands.CellsFillCopyRight.ImageResource         = "cells-select-group-brush-filled";
      CellCommands.CellsFillCopyRight.HelpText              = string.Empty;
      // Fill-empty labels repeat the fill-copy wording with "Empty" added, and their second
      // strings use the "Cells: Fill Empty - <direction>" form.
      CellCommands.CellsFillEmptyUp                         = new RoutedRPSCommand("Fill Empty Cells Bottom Up", "Cells: Fill Empty - Up", typeof(CellCommands));
      CellCommands.CellsFillEmptyUp.ImageResource           = "cells-select-group-brush-filled";
      CellCommands.CellsFillEmptyUp.HelpText                = string.Empty;
      CellCommands.CellsFillEmptyDown                       = new RoutedRPSCommand("Fill Empty Cells Top Down", "Cells: Fill Empty - Down", typeof(CellCommands));
      CellCommands.CellsFillEmptyDown.ImageResource         = "cells-select-group-brush-filled";
      CellCommands.CellsFillEmptyDown.HelpText              = string.Empty;
      CellCommands.CellsFillEmptyLeft                       = new RoutedRPSCommand("Fill Empty Cells Right to Left", "Cells: Fill Empty - Left", typeof(CellCommands));
      CellCommands.CellsFillEmptyLeft.ImageResource         = "cells-select-group-brush-filled";
      CellCommands.CellsFillEmptyLeft.HelpText              = string.Empty;
      CellCommands.CellsFillEmptyRight                      = new RoutedRPSCommand("Fill Empty Cells Left to Right", "Cells: Fill Empty - Right", typeof(CellCommands));
      CellCommands.CellsFillEmptyRight.ImageResource        = "cells-select-group-brush-filled";
      CellCommands.CellsFillEmptyRight.HelpText             = string.Empty;
      // Second strings for this family read "Remove Duplicate - From Above/Below/Left/Right",
      // while the labels describe the scan direction, such as "Bottom Up".
      CellCommands.CellsRemoveDuplicateUp                   = new RoutedRPSCommand("Remove Duplicate Cells Bottom Up", "Cells: Remove Duplicate - From Above", typeof(CellCommands));
      CellCommands.CellsRemoveDuplicateUp.ImageResource     = "cells-select-group-cancel-2";
      CellCommands.CellsRemoveDuplicateUp.HelpText          = string.Empty;
      CellCommands.CellsRemoveDuplicateDown                 = new RoutedRPSCommand("Remove Duplicate Cells Top Down", "Cells: Remove Duplicate - From Below", typeof(CellCommands));
      CellCommands.CellsRemoveDuplicateDown.ImageResource   = "cells-select-group-cancel-2";
      CellCommands.CellsRemoveDuplicateDown.HelpText        = string.Empty;
      CellCommands.CellsRemoveDuplicateLeft                 = new RoutedRPSCommand("Remove Duplicate Cells Right to Left", "Cells: Remove Duplicate - From Left", typeof(CellCommands));
      CellCommands.CellsRemoveDuplicateLeft.ImageResource   = "cells-select-group-cancel-2";
      CellCommands.CellsRemoveDuplicateLeft.HelpText        = string.Empty;
      CellCommands.CellsRemoveDuplicateRight                = new RoutedRPSCommand("Remove Duplicate Cells Left to Right", "Cells: Remove Duplicate - Form Right", typeof(CellCommands));
      CellCommands.CellsRemoveDuplicateRight.ImageResource  = "cells-select-group-cancel-2";
      CellCommands.CellsRemoveDuplicateRight.HelpText       = string.Empty;
      // All eight duplicate commands, from and to, use "cells-select-group-documents", so the two
      // families are told apart only by their text arguments.
      CellCommands.CellsDuplicateFromAbove                  = new RoutedRPSCommand("Duplicate Cells from Above", "Cells: Duplicate - From Above", typeof(CellCommands));
      CellCommands.CellsDuplicateFromAbove.ImageResource    = "cells-select-group-documents";
      CellCommands.CellsDuplicateFromAbove.HelpText         = string.Empty;
      CellCommands.CellsDuplicateFromBelow                  = new RoutedRPSCommand("Duplicate Cells from Below", "Cells: Duplicate - From Below", typeof(CellCommands));
      CellCommands.CellsDuplicateFromBelow.ImageResource    = "cells-select-group-documents";
      CellCommands.CellsDuplicateFromBelow.HelpText         = string.Empty;
      CellCommands.CellsDuplicateFromLeft                   = new RoutedRPSCommand("Duplicate Cells from Left", "Cells: Duplicate - From Left", typeof(CellCommands));
      CellCommands.CellsDuplicateFromLeft.ImageResource     = "cells-select-group-documents";
      CellCommands.CellsDuplicateFromLeft.HelpText          = string.Empty;
      CellCommands.CellsDuplicateFromRight                  = new RoutedRPSCommand("Duplicate Cells from Right", "Cells: Duplicate - From Right", typeof(CellCommands));
      CellCommands.CellsDuplicateFromRight.ImageResource    = "cells-select-group-documents";
      CellCommands.CellsDuplicateFromRight.HelpText         = string.Empty;
      // Duplicate-to commands mirror the duplicate-from set: the second string names the
      // destination side, as in "Cells: Duplicate - To Above".
      CellCommands.CellsDuplicateToAbove                    = new RoutedRPSCommand("Duplicate Cells to Above", "Cells: Duplicate - To Above", typeof(CellCommands));
      CellCommands.CellsDuplicateToAbove.ImageResource      = "cells-select-group-documents";
      CellCommands.CellsDuplicateToAbove.HelpText           = string.Empty;
      CellCommands.CellsDuplicateToBelow                    = new RoutedRPSCommand("Duplicate Cells to Below", "Cells: Duplicate - To Below", typeof(CellCommands));
      CellCommands.CellsDuplicateToBelow.ImageResource      = "cells-select-group-documents";
      CellCommands.CellsDuplicateToBelow.HelpText           = string.Empty;
      CellCommands.CellsDuplicateToLeft                     = new RoutedRPSCommand("Duplicate Cells to Left", "Cells: Duplicate - To Left", typeof(CellCommands));
      CellCommands.CellsDuplicateToLeft.ImageResource       = "cells-select-group-documents";
      CellCommands.CellsDuplicateToLeft.HelpText            = string.Empty;
      CellCommands.CellsDuplicateToRight                    = new RoutedRPSCommand("Duplicate Cells to Right", "Cells: Duplicate - To Right", typeof(CellCommands));
      CellCommands.CellsDuplicateToRight.ImageResource      = "cells-select-group-documents";
      CellCommands.CellsDuplicateToRight.HelpText           = string.Empty;
      // First of the four Show commands; its second string starts with "Move Panel:", which sets
      // it apart from the "Cells:" prefix used by every directional command.
      CellCommands.CellsShiftShow                           = new RoutedRPSCommand("Shift Cells Show", "Move Panel: Cells Shift - Show", typeof(CellCommands));
      CellCommands.CellsShiftShow.ImageResource             = "cells-select-group-format-xml";
      CellCommands.CellsShiftShow.HelpText                  = string.Empty;
      // The directional shift commands reuse the Show command's image key,
      // "cells-select-group-format-xml".
      CellCommands.CellsShiftUp                             = new RoutedRPSCommand("Shift Cells Up", "Cells: Shift - Up", typeof(CellCommands));
      CellCommands.CellsShiftUp.ImageResource               = "cells-select-group-format-xml";
      CellCommands.CellsShiftUp.HelpText                    = string.Empty;
      CellCommands.CellsShiftDown                           = new RoutedRPSCommand("Shift Cells Down", "Cells: Shift - Down", typeof(CellCommands));
      CellCommands.CellsShiftDown.ImageResource             = "cells-select-group-format-xml";
      CellCommands.CellsShiftDown.HelpText                  = string.Empty;
      CellCommands.CellsShiftLeft                           = new RoutedRPSCommand("Shift Cells Left", "Cells: Shift - Left", typeof(CellCommands));
      CellCommands.CellsShiftLeft.ImageResource             = "cells-select-group-format-xml";
      CellCommands.CellsShiftLeft.HelpText                  = string.Empty;
      CellCommands.CellsShiftRight                          = new RoutedRPSCommand("Shift Cells Right", "Cells: Shift - Right", typeof(CellCommands));
      CellCommands.CellsShiftRight.ImageResource            = "cells-select-group-format-xml";
      CellCommands.CellsShiftRight.HelpText                 = string.Empty;
      // Rotate group: Show plus four directions, all sharing "cells-select-group-refresh".
      CellCommands.CellsRotateShow                          = new RoutedRPSCommand("Rotate Cells Show", "Move Panel: Cells Rotate - Show", typeof(CellCommands));
      CellCommands.CellsRotateShow.ImageResource            = "cells-select-group-refresh";
      CellCommands.CellsRotateShow.HelpText                 = string.Empty;
      CellCommands.CellsRotateUp                            = new RoutedRPSCommand("Rotate Cells Up", "Cells: Rotate - Up", typeof(CellCommands));
      CellCommands.CellsRotateUp.ImageResource              = "cells-select-group-refresh";
      CellCommands.CellsRotateUp.HelpText                   = string.Empty;
      CellCommands.CellsRotateDown                          = new RoutedRPSCommand("Rotate Cells Down", "Cells: Rotate - Down", typeof(CellCommands));
      CellCommands.CellsRotateDown.ImageResource            = "cells-select-group-refresh";
      CellCommands.CellsRotateDown.HelpText                 = string.Empty;
      CellCommands.CellsRotateLeft                          = new RoutedRPSCommand("Rotate Cells Left", "Cells: Rotate - Left", typeof(CellCommands));
      CellCommands.CellsRotateLeft.ImageResource            = "cells-select-group-refresh";
      CellCommands.CellsRotateLeft.HelpText                 = string.Empty;
      CellCommands.CellsRotateRight                         = new RoutedRPSCommand("Rotate Cells Right", "Cells: Rotate - Right", typeof(CellCommands));
      CellCommands.CellsRotateRight.ImageResource           = "cells-select-group-refresh";
      CellCommands.CellsRotateRight.HelpText                = string.Empty;
      // Move-through group uses "cells-select-group-media-play-filled", while move-over below uses
      // the unfilled "cells-select-group-media-play", so the two move groups have different icons.
      CellCommands.CellsMoveThroughShow                     = new RoutedRPSCommand("Move Cells Through Show", "Move Panel: Cells Move Through - Show", typeof(CellCommands));
      CellCommands.CellsMoveThroughShow.ImageResource       = "cells-select-group-media-play-filled";
      CellCommands.CellsMoveThroughShow.HelpText            = string.Empty;
      CellCommands.CellsMoveThroughUp                       = new RoutedRPSCommand("Move Cells Through Up", "Cells: Move Through - Up", typeof(CellCommands));
      CellCommands.CellsMoveThroughUp.ImageResource         = "cells-select-group-media-play-filled";
      CellCommands.CellsMoveThroughUp.HelpText              = string.Empty;
      CellCommands.CellsMoveThroughDown                     = new RoutedRPSCommand("Move Cells Through Down", "Cells: Move Through - Down", typeof(CellCommands));
      CellCommands.CellsMoveThroughDown.ImageResource       = "cells-select-group-media-play-filled";
      CellCommands.CellsMoveThroughDown.HelpText            = string.Empty;
      CellCommands.CellsMoveThroughLeft                     = new RoutedRPSCommand("Move Cells Through Left", "Cells: Move Through - Left", typeof(CellCommands));
      CellCommands.CellsMoveThroughLeft.ImageResource       = "cells-select-group-media-play-filled";
      CellCommands.CellsMoveThroughLeft.HelpText            = string.Empty;
      CellCommands.CellsMoveThroughRight                    = new RoutedRPSCommand("Move Cells Through Right", "Cells: Move Through - Right", typeof(CellCommands));
      CellCommands.CellsMoveThroughRight.ImageResource      = "cells-select-group-media-play-filled";
      CellCommands.CellsMoveThroughRight.HelpText           = string.Empty;
      // The move-over Show command is the only Show command given help text; the other three Show
      // commands have empty help.
      CellCommands.CellsMoveOverShow                        = new RoutedRPSCommand("Move Cells Over Show", "Move Panel: Cells Move Over - Show", typeof(CellCommands));
      CellCommands.CellsMoveOverShow.ImageResource          = "cells-select-group-media-play";
      CellCommands.CellsMoveOverShow.HelpText               = "Show the move Cell(s) over panel.";
      CellCommands.CellsMoveOverUp                          = new RoutedRPSCommand("Move Cells Over Up", "Cells: Move Over - Up", typeof(CellCommands));
      CellCommands.CellsMoveOverUp.ImageResource            = "cells-select-group-media-play";
      CellCommands.CellsMoveOverUp.HelpText                 = string.Empty;
      CellCommands.CellsMoveOverDown                        = new RoutedRPSCommand("Move Cells Over Down", "Cells: Move Over - Down", typeof(CellCommands));
      CellCommands.CellsMoveOverDown.ImageResource          = "cells-select-group-media-play";
      CellCommands.CellsMoveOverDown.HelpText               = string.Empty;
      CellCommands.CellsMoveOverLeft                        = new RoutedRPSCommand("Move Cells Over Left", "Cells: Move Over - Left", typeof(CellCommands));
      CellCommands.CellsMoveOverLeft.ImageResource          = "cells-select-group-media-play";
      CellCommands.CellsMoveOverLeft.HelpText               = string.Empty;
      // Last command built; after this assignment all fifty-one fields hold a non-null command.
      CellCommands.CellsMoveOverRight                       = new RoutedRPSCommand("Move Cells Over Right", "Cells: Move Over - Right", typeof(CellCommands));
      CellCommands.CellsMoveOverRight.ImageResource         = "cells-select-group-media-play";
      CellCommands.CellsMoveOverRight.HelpText              = string.Empty;
    }

  } // CellCommands
}
