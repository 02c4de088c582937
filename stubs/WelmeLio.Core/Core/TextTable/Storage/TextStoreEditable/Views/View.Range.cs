// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
using System;
using System.Collections.Generic;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views
{
    /// <summary>
    /// Edits of a rectangle of cells. Vertical edits work on each column of the rectangle, top to
    /// bottom; horizontal edits on each row, left to right.
    /// </summary>
    public abstract partial class View
    {
        #region Set

        /// <summary>Empties the cells the iterator covers.</summary>
        public void RangeBlank(ICellIterator cells)
        {
            SetValue(cells, string.Empty);
        }

        /// <summary>Sets the cells the iterator covers to the value (transparent: an empty value changes nothing).</summary>
        public void RangeSetValue(ICellIterator source, string value, bool transparent)
        {
            if (transparent && string.IsNullOrEmpty(value)) { return; }
            SetValue(source, value);
        }

        /// <summary>Sets each row of the rectangle to the data, column by column (transparent: empty data is skipped).</summary>
        public void RangeSetValues(CellRect source, string[] data, bool transparent)
        {
            CellRect bounds = source.ClipTo(this);
            for (int row = bounds.TopRow; row <= bounds.BottomRow; row++)
            {
                for (int column = bounds.LeftColumn; column <= bounds.RightColumn; column++)
                {
                    int index = column - bounds.LeftColumn;
                    string value = index < data.Length ? data[index] : string.Empty;
                    if (transparent && string.IsNullOrEmpty(value)) { continue; }
                    this[row, column] = value;
                }
            }
        }

        /// <summary>
        /// Writes the block with its top left at the cell, adding rows and columns where it reaches
        /// past the view. Without overwrite the cells below in the block's columns are first pushed
        /// down by the block's height. Transparent: empty block cells leave the cell as it is.
        /// </summary>
        public void RangeInsert(Cell topLeft, CellBlock block, bool overwrite, bool transparent)
        {
            int height = block.Rows.Count;
            int width = block.Columns.Count;
            if (height == 0 || width == 0) { return; }
            int top = Math.Max(0, topLeft.Row);
            int left = Math.Max(0, topLeft.Column);
            EnsureColumns(left + width);
            if (!overwrite && top < Rows.Count)
            {
                int used = Rows.Count;
                EnsureRows(used + height);
                RangeShiftDown(new CellRect(top, Rows.Count - 1, left, left + width - 1), false, height);
            }
            EnsureRows(top + height);
            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    string value = block.GetValue(row, column);
                    if (transparent && string.IsNullOrEmpty(value)) { continue; }
                    this[top + row, left + column] = value;
                }
            }
        }

        #endregion

        #region Shift and move

        /// <summary>Moves the cells of each column up by amount; those pushed off the top come in at the bottom when rotating, else the bottom is emptied.</summary>
        public void RangeShiftUp(CellRect bounds, bool rotate, int amount)
        {
            EditLines(bounds, true, values => Shift(values, amount, rotate));
        }

        public void RangeShiftDown(CellRect bounds, bool rotate, int amount)
        {
            EditLines(bounds, true, values => Shift(values, -amount, rotate));
        }

        public void RangeShiftLeft(CellRect bounds, bool rotate, int amount)
        {
            EditLines(bounds, false, values => Shift(values, amount, rotate));
        }

        public void RangeShiftRight(CellRect bounds, bool rotate, int amount)
        {
            EditLines(bounds, false, values => Shift(values, -amount, rotate));
        }

        /// <summary>
        /// Moves the block up by amount. Moving over, the cells it passes go to the place it leaves;
        /// moving through, the block writes over them and the place it leaves is emptied. False when
        /// the block would leave the view.
        /// </summary>
        public bool RangeMoveUp(CellRect bounds, bool through, int amount)
        {
            if (bounds.IsEmpty() || bounds.TopRow - amount < 0 || bounds.BottomRow >= Rows.Count) { return false; }
            RangeShiftUp(bounds.UpdateTop(bounds.TopRow - amount), !through, amount);
            return true;
        }

        public bool RangeMoveDown(CellRect bounds, bool through, int amount)
        {
            if (bounds.IsEmpty() || bounds.TopRow < 0 || bounds.BottomRow + amount >= Rows.Count) { return false; }
            RangeShiftDown(bounds.UpdateBottom(bounds.BottomRow + amount), !through, amount);
            return true;
        }

        public bool RangeMoveLeft(CellRect bounds, bool through, int amount)
        {
            if (bounds.IsEmpty() || bounds.LeftColumn - amount < 0 || bounds.RightColumn >= Columns.Count) { return false; }
            RangeShiftLeft(bounds.UpdateLeft(bounds.LeftColumn - amount), !through, amount);
            return true;
        }

        public bool RangeMoveRight(CellRect bounds, bool through, int amount)
        {
            if (bounds.IsEmpty() || bounds.LeftColumn < 0 || bounds.RightColumn + amount >= Columns.Count) { return false; }
            RangeShiftRight(bounds.UpdateRight(bounds.RightColumn + amount), !through, amount);
            return true;
        }

        #endregion

        #region Duplicate

        /// <summary>Fills the block with the cells of the same-sized block above it.</summary>
        public void RangeDuplicateFromAbove(CellRect bounds)
        {
            CopyBlock(bounds.MoveVirtical(-bounds.Height), bounds);
        }

        public void RangeDuplicateFromBelow(CellRect bounds)
        {
            CopyBlock(bounds.MoveVirtical(bounds.Height), bounds);
        }

        public void RangeDuplicateFromLeft(CellRect bounds)
        {
            CopyBlock(bounds.MoveHorizontal(-bounds.Width), bounds);
        }

        public void RangeDuplicateFromRight(CellRect bounds)
        {
            CopyBlock(bounds.MoveHorizontal(bounds.Width), bounds);
        }

        /// <summary>Copies the block over the same-sized block above it.</summary>
        public void RangeDuplicateToAbove(CellRect bounds)
        {
            CopyBlock(bounds, bounds.MoveVirtical(-bounds.Height));
        }

        /// <summary>Copies the block over the same-sized block below it (adding rows where needed).</summary>
        public void RangeDuplicateToBelow(CellRect bounds)
        {
            EnsureRows(bounds.BottomRow + bounds.Height + 1);
            CopyBlock(bounds, bounds.MoveVirtical(bounds.Height));
        }

        public void RangeDuplicateToLeft(CellRect bounds)
        {
            CopyBlock(bounds, bounds.MoveHorizontal(-bounds.Width));
        }

        /// <summary>Copies the block over the same-sized block right of it (adding columns where needed).</summary>
        public void RangeDuplicateToRight(CellRect bounds)
        {
            EnsureColumns(bounds.RightColumn + bounds.Width + 1);
            CopyBlock(bounds, bounds.MoveHorizontal(bounds.Width));
        }

        /// <summary>Copies cell by cell from one rectangle to another of the same size; cells outside the view are skipped.</summary>
        private void CopyBlock(CellRect from, CellRect to)
        {
            string[,] values = new string[from.Height, from.Width];
            for (int row = 0; row < from.Height; row++)
            {
                for (int column = 0; column < from.Width; column++)
                {
                    values[row, column] = ContainsCell(from.TopRow + row, from.LeftColumn + column) ? this[from.TopRow + row, from.LeftColumn + column] : null;
                }
            }
            for (int row = 0; row < from.Height; row++)
            {
                for (int column = 0; column < from.Width; column++)
                {
                    if (values[row, column] != null && ContainsCell(to.TopRow + row, to.LeftColumn + column))
                    {
                        this[to.TopRow + row, to.LeftColumn + column] = values[row, column];
                    }
                }
            }
        }

        #endregion

        #region Fill

        /// <summary>Copies the top cell of each column down over the rest of the column.</summary>
        public void RangeFillDown(CellRect bounds)
        {
            EditLines(bounds, true, values => Fill(values, false));
        }

        public void RangeFillUp(CellRect bounds)
        {
            EditLines(bounds, true, values => Reverse(values, line => Fill(line, false)));
        }

        public void RangeFillRight(CellRect bounds)
        {
            EditLines(bounds, false, values => Fill(values, false));
        }

        public void RangeFillLeft(CellRect bounds)
        {
            EditLines(bounds, false, values => Reverse(values, line => Fill(line, false)));
        }

        /// <summary>Fills each empty cell with the nearest filled cell above it in the block.</summary>
        public void RangeFillEmptyDown(CellRect bounds)
        {
            EditLines(bounds, true, values => Fill(values, true));
        }

        public void RangeFillEmptyUp(CellRect bounds)
        {
            EditLines(bounds, true, values => Reverse(values, line => Fill(line, true)));
        }

        public void RangeFillEmptyRight(CellRect bounds)
        {
            EditLines(bounds, false, values => Fill(values, true));
        }

        public void RangeFillEmptyLeft(CellRect bounds)
        {
            EditLines(bounds, false, values => Reverse(values, line => Fill(line, true)));
        }

        #endregion

        #region Remove duplicates

        /// <summary>Empties each cell whose text came earlier in its column, reading down.</summary>
        public void RangeRemoveDuplicateDown(CellRect bounds)
        {
            EditLines(bounds, true, RemoveRepeats);
        }

        public void RangeRemoveDuplicateUp(CellRect bounds)
        {
            EditLines(bounds, true, values => Reverse(values, RemoveRepeats));
        }

        public void RangeRemoveDuplicateRight(CellRect bounds)
        {
            EditLines(bounds, false, RemoveRepeats);
        }

        public void RangeRemoveDuplicateLeft(CellRect bounds)
        {
            EditLines(bounds, false, values => Reverse(values, RemoveRepeats));
        }

        #endregion

        #region Line helpers

        /// <summary>
        /// Reads each line of the rectangle (each column when vertical, else each row), lets the
        /// edit change the texts, and writes back those that changed.
        /// </summary>
        private void EditLines(CellRect bounds, bool vertical, Action<string[]> edit)
        {
            CellRect clipped = bounds.ClipTo(this);
            if (clipped.IsEmpty()) { return; }
            int lines = vertical ? clipped.Width : clipped.Height;
            int length = vertical ? clipped.Height : clipped.Width;
            for (int line = 0; line < lines; line++)
            {
                string[] values = new string[length];
                for (int index = 0; index < length; index++)
                {
                    values[index] = vertical ? this[clipped.TopRow + index, clipped.LeftColumn + line]
                                             : this[clipped.TopRow + line, clipped.LeftColumn + index];
                }
                edit(values);
                for (int index = 0; index < length; index++)
                {
                    if (vertical)
                    {
                        this[clipped.TopRow + index, clipped.LeftColumn + line] = values[index];
                    }
                    else
                    {
                        this[clipped.TopRow + line, clipped.LeftColumn + index] = values[index];
                    }
                }
            }
        }

        /// <summary>Moves each text back by offset places (forward when negative).</summary>
        private static void Shift(string[] values, int offset, bool rotate)
        {
            int length = values.Length;
            if (length == 0 || offset == 0) { return; }
            string[] source = (string[])values.Clone();
            for (int index = 0; index < length; index++)
            {
                int from = index + offset;
                if (rotate)
                {
                    from = ((from % length) + length) % length;
                    values[index] = source[from];
                }
                else
                {
                    values[index] = from >= 0 && from < length ? source[from] : string.Empty;
                }
            }
        }

        /// <summary>Fills forward from the first text: every cell (or only the empty ones) takes the last text seen.</summary>
        private static void Fill(string[] values, bool emptyOnly)
        {
            if (values.Length == 0) { return; }
            string current = values[0];
            for (int index = 1; index < values.Length; index++)
            {
                if (emptyOnly)
                {
                    if (string.IsNullOrEmpty(values[index]))
                    {
                        values[index] = current;
                    }
                    else
                    {
                        current = values[index];
                    }
                }
                else
                {
                    values[index] = current;
                }
            }
        }

        /// <summary>Empties every text seen before in the line (empty texts are left).</summary>
        private static void RemoveRepeats(string[] values)
        {
            HashSet<string> seen = new HashSet<string>(StringComparer.Ordinal);
            for (int index = 0; index < values.Length; index++)
            {
                if (string.IsNullOrEmpty(values[index])) { continue; }
                if (!seen.Add(values[index]))
                {
                    values[index] = string.Empty;
                }
            }
        }

        /// <summary>Runs the edit on the line read backwards.</summary>
        private static void Reverse(string[] values, Action<string[]> edit)
        {
            Array.Reverse(values);
            edit(values);
            Array.Reverse(values);
        }

        #endregion
    }
}
