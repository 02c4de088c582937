using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using System.Collections.ObjectModel;
using WelmeLio.Core.Collections.Constant;
using WelmeLio.Core.Collections.List.Indexed;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
using System.IO;
using WelmeLio.Core.Text.SerialObject.SerialJSON;
using WelmeLio.ApplicationCore.WPF.Helper;
using System.Xml.Serialization;
using DataEdit.Engine.Document.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using DataEdit.Engine.Document.DocumentViewRecord.ViewLayout.Compiled.Helper;
using DataEdit.Engine.Document.DocumentViewRecord.ViewLayout.Compiled.Interface;
using DataEdit.Engine.Document.DocumentViewRecord.ViewLayout.Model;
using DataEdit.Engine.Document.DocumentViewRecord.ViewLayout;
using DataEdit.Engine.Document.DocumentViewRecord.Constant;

namespace DataEdit.Engine.Document.DocumentViewRecord.Helper
{
    /// <summary>
    /// Aids support for the ColumnViewRecord and collection of column records
    /// </summary>
    public static class ViewLayoutRecordExtensions
    {
        /// <summary>
        /// Custom clipboard format name; writer and reader must use the same string.
        /// </summary>
        public const string LayoutFormat = "TextStoreEditable.Layout";

        /// <summary>
        /// Cached result of the clipboard check; null means unknown and forces a fresh query on the
        /// next HaveClipboardData.
        /// </summary>
        private static bool? _bHaveClipboardData = null;

        /// <summary>
        /// Load the ViewLayoutRecord from a file
        /// </summary>
        /// <param name="strFileName">FileName to load</param>
        /// <returns>null or ViewLayoutRecord</returns>
        public static ViewLayoutRecord? FromFile(string strFileName)
        {
            ViewLayoutRecord? rcSave = null;
            using (TextReader tr = new StreamReader(strFileName, Encoding.UTF8, true))
            {
                rcSave = JSON.DecodeFrom<ViewLayoutRecord>(tr);
                // FileName is set after decoding so the tracker follows the file just read.
                rcSave.FileName = strFileName;
            }
            return rcSave;
        }


        /// <summary>
        /// Saves the ViewLayoutRecord into file
        /// </summary>
        /// <param name="viewLayoutSave">ViewLayoutRecord to save</param>
        /// <param name="strFileName">File to save into</param>
        public static void ToFile(this ViewLayoutRecord viewLayoutSave, string strFileName)
        {
            using (TextWriter tr = new StreamWriter(strFileName, false, Encoding.UTF8))
            {
                JSON.EncodeTo(viewLayoutSave, tr);
                // Binds the record to the file it was saved into, so Name and change tracking
                // follow that file.
                viewLayoutSave.FileName = strFileName;
            }
        }

        /// <summary>
        /// Load the ColumnLayoutRecord from a payLoad
        /// </summary>
        /// <param name="payLoad">string to decode</param>
        /// <returns></returns>
        public static ViewLayoutRecord? FromString(string payLoad)
        {
            return JSON.Decode<ViewLayoutRecord>(payLoad);
        }

        /// <summary>
        /// Encodes the ViewLayoutRecord into JSON
        /// </summary>
        /// <param name="rcSave">ViewLayoutRecord to save</param>
        /// <returns></returns>
        public static string ToString(this ViewLayoutRecord rcSave)
        {
            return JSON.Encode(rcSave);
        }

        /// <summary>
        /// Gets a ViewLayoutRecord from clipboard (if exists)
        /// </summary>
        /// <returns>null or the loaded ViewLayoutRecord</returns>
        public static ViewLayoutRecord? FromClipboard()
        {
            ViewLayoutRecord? rcSave = null;
            // The cached check spares querying the clipboard each time; data in this format that
            // is not a string yields null.
            if (HaveClipboardData() == true)
            {
                string? payLoad = System.Windows.Clipboard.GetData(LayoutFormat) as string;
                if (!string.IsNullOrEmpty(payLoad))
                {
                    rcSave = JSON.Decode<ViewLayoutRecord>(payLoad);
                }
            }
            return rcSave;
        }
        /// <summary>
        /// Encodes the ColumnLayoutRecord into JSON and 
        /// saves it into the clipboard
        /// </summary>
        /// <param name="viewLayoutSave">ColumnLayoutRecord to save</param>
        /// <returns></returns>
        public static bool ToClipboard(this ViewLayoutRecord viewLayoutSave)
        {
            var dataObject = new System.Windows.DataObject();
            string payLoad = JSON.Encode(viewLayoutSave);

            dataObject.SetData(LayoutFormat, payLoad);
            ClipboardHelper.SetDataObjectSafe(dataObject, false);
            // Clears the cache after writing so the next check queries the clipboard again.
            CheckClipboardData();
            return true;
        }
        /// <summary>
        /// Checks if clipboard contains a ColumnLayoutRecord 
        /// </summary>
        /// <returns>true if it does</returns>
        public static bool HaveClipboardData()
        {
            // Clipboard access can throw while another process holds it; that counts as no data
            // and stays cached until CheckClipboardData.
            if ((_bHaveClipboardData == null))
            {
                try
                {
                    _bHaveClipboardData = System.Windows.Clipboard.ContainsData(LayoutFormat);
                }
                catch (Exception)
                {
                    _bHaveClipboardData = false;
                }
            }
            return _bHaveClipboardData.Value;
        }
        /// <summary>
        /// Safe check if existing clipboard has a ColumnLayoutRecord
        /// </summary>
        public static void CheckClipboardData()
        {
            _bHaveClipboardData = null;
        }

        /// <summary>
        /// Applies the found ColumnViewRecord records to the given view
        /// </summary>
        /// <param name="view">View to update</param>
        /// <param name="viewRecords">Collection of ColumnViewRecord</param>
        public static void ApplyTo(this ColumnViewRecordCollection viewRecords, View view)
        {
            // Records are applied in order, and each one works on the column order left by the
            // records before it. All reordering happens on a list copy committed once through
            // AlignWith, and EndEdit runs even if a step throws.
            try
            {
                view.Source.Columns.BeginEdit();

                var orgColumns = view.ViewColumns.ToList();
                // iMax counts every record processed, including those matching nothing, so a
                // Layout offset is relative to the record's position in the collection. For
                // example, the third record with offset 0 targets index 2.
                int iMax = 0;
                foreach (ColumnViewRecord viewRecord in viewRecords)
                {
                    var resolvedColumns = viewRecord.ResolveViewColumns(orgColumns).ToList();
                    // A record matching no column changes nothing, but it still advances iMax.
                    if (resolvedColumns.Count > 0)
                    {
                        // Source with offset 0 leaves the columns where they are; only visibility
                        // and type are applied.
                        if ((viewRecord.PlacementPosition != ColumnPosition.Source) || (viewRecord.PlacementOffset != 0))
                        {
                            // redo the placement of the view index
                            // all logic is handled on the orgColumns
                            // and applied afterwards
                            const int DefaultDirect = -1;
                            int iNewIndex = 0;
                            int iDirect = DefaultDirect;
                            ColumnView? nextColumnView = null;
                            // The first matched column's current position is the anchor for the
                            // move.
                            int iOrgColumnIndex = orgColumns.IndexOf(resolvedColumns[0]);

                            switch (viewRecord.PlacementPosition)
                            {
                                case ColumnPosition.Source:
                                    {
                                        iNewIndex = iOrgColumnIndex;
                                        // A positive source offset walks right to find the next
                                        // unmatched column; every other case walks left.
                                        if (viewRecord.PlacementOffset > 0)
                                        {
                                            // when applying a positive offset, shift the majority of the existing
                                            // columns 1 to their right
                                            // this logic prevent the first column from always applied exactly 
                                            // at its source position - always 1 spot to the right of the source
                                            iDirect = 1;
                                        }
                                        break;
                                    }

                                case ColumnPosition.Start:
                                    {
                                        // relative to the very start
                                        iNewIndex = 0;
                                        break;
                                    }
                                case ColumnPosition.End:
                                    {
                                        // relative to the very end
                                        iNewIndex = orgColumns.Count() - 1;
                                        break;
                                    }
                                case ColumnPosition.Layout:
                                default:
                                    {
                                        // relative to the indexs
                                        iNewIndex = iMax;
                                        break;
                                    }
                            }
                            // apply the required offset
                            iNewIndex += viewRecord.PlacementOffset;
                            //clamp it so its within range
                            iNewIndex = Math.Max(0, iNewIndex);
                            // Clamping example: with 5 columns, End with offset 3 gives 7, which
                            // becomes 4, and Start with offset -2 becomes 0.
                            iNewIndex = Math.Min(orgColumns.Count - 1, iNewIndex);

                            // flag to indicate just the special case offset from the source e.g. not a movement but an offset
                            bool bAdjustOtherPostion = (iNewIndex >= iOrgColumnIndex);

                            if (iNewIndex != iOrgColumnIndex)
                            {
                                // is actually a movement
                                // so work out where the next "normal" column should go 
                                while ((iNewIndex >= 0) && (iNewIndex < orgColumns.Count))
                                {
                                    // check if in the resolvedColumns
                                    var itemNext = orgColumns[iNewIndex];
                                    if (!resolvedColumns.Contains(itemNext))
                                    {
                                        nextColumnView = itemNext;
                                        break;
                                    }
                                    // and move direction
                                    iNewIndex += iDirect;
                                }
                            }
                            // remove all the columns needed for the placement of the nextColumnView
                            orgColumns.RemoveAll(col => { return resolvedColumns.Contains(col); });

                            // work out where to place then new non null nextColumnView
                            if (iNewIndex != iOrgColumnIndex)
                            {
                                if (nextColumnView == null)
                                {
                                    // we have to insert way to the first or the end
                                    iNewIndex = iDirect < 0 ? 0 : orgColumns.Count;
                                }
                                else
                                {
                                    // can insert relative to the matched Column
                                    iNewIndex = orgColumns.IndexOf(nextColumnView);
                                }
                                if (bAdjustOtherPostion)
                                {
                                    // Example: columns A B C D with a record matching B at Source
                                    // offset 1. The anchor is C at index 2; after removal A C D, C
                                    // is at 1, plus 1 gives 2, so the result is A C B D.
                                    iNewIndex++;
                                }
                            }

                            // adjust for index and the total count
                            iNewIndex = Math.Max(0, iNewIndex);
                            // The upper bound is Count, not Count - 1, because inserting at Count
                            // appends.
                            iNewIndex = Math.Min(orgColumns.Count, iNewIndex);

                            // Insert all the resolvedColumns from the new position

                            foreach (var itemKeep in resolvedColumns)
                            {
                                // Matched columns are inserted consecutively, keeping their
                                // current relative order.
                                orgColumns.Insert(iNewIndex, itemKeep);
                                iNewIndex++;
                            }
                        }
                        // reset the visible information
                        foreach (var col in resolvedColumns)
                        {
                            // Visibility and type apply to every matched column even when nothing
                            // moved; the type is set on the underlying Column, not only on the
                            // view.
                            col.Visible = viewRecord.ViewVisible;
                            col.Column.ColumnType = viewRecord.ColumnType;
                        }
                    }
                    iMax++;
                }
                view.ViewColumns.AlignWith(orgColumns);
            }
            finally
            {
                // close the Begin Edit
                view.Source.Columns.EndEdit();
            }
        }
        /// <summary>
        /// Gets the column Size from a set of view records
        /// </summary>
        /// <param name="viewRecords"></param>
        /// <param name="viewColumns"></param>
        /// <returns></returns>
        public static Dictionary<uint, double> CompileSizes
                                (this ColumnViewRecordCollection viewRecords, ColumnViewCollection viewColumns)
        {
            // Calc all the Widths
            Dictionary<uint, double> dcWidth = new Dictionary<uint, double>();

            // Widths are keyed by column ID; a later record overrides an earlier width for the
            // same column, and records without a width add nothing.
            foreach (var viewRecord in viewRecords)
            {
                var viewColumnsResolved = viewRecord.ResolveViewColumns(viewColumns);
                foreach (var viewColumn in viewColumnsResolved)
                {
                    if (viewRecord.ViewWidth != null)
                    {
                        dcWidth[viewColumn.Column.ID] = (double)viewRecord.ViewWidth.Value;
                    }
                }
            }
            return dcWidth;
        }

        /// <summary>
        /// Returns the ColumnView resolved by the viewRecord match
        /// </summary>
        /// <param name="viewRecord"></param>
        /// <param name="columns"></param>
        /// <returns></returns>
        public static IEnumerable<Column> ResolveColumns(this IColumnViewRecord viewRecord, IEnumerable<Column> columns)
        {
            // This is an iterator, so the filter is built only when enumeration starts, and again
            // on each enumeration.
            var match =  viewRecord.CreateFilter();
            if ( match != null)
            {
                foreach (var column in columns)
                {
                    if (match.IsMatch(column.Name))
                    {
                        yield return column;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the ColumnView resolved by the viewRecord match
        /// </summary>
        /// <param name="viewRecord"></param>
        /// <param name="viewColumns"></param>
        /// <returns></returns>
        public static IEnumerable<ColumnView> ResolveViewColumns(this IColumnViewRecord viewRecord, IEnumerable<ColumnView> viewColumns)
        {
            // Lazily evaluated like ResolveColumns; callers that index the result turn it into a
            // list first.
            var match =  viewRecord.CreateFilter();
            if ( match != null)
            {
                foreach (var viewColumn in viewColumns)
                {
                    if (match.IsMatch(viewColumn.Column.Name))
                    {
                        yield return viewColumn;
                    }
                }
            }
        }

        /// <summary>
        /// Update the view records based on the given gridView
        /// </summary>
        /// <param name="viewRecords"></param>
        /// <param name="gridView"></param>
        public static void UpdateFrom(this ColumnViewRecordCollection viewRecords, IFastGridModel gridView)
        {
            // sequence should be in the same order
            int iIndex = 0;
            // Matched by position, not by name: record i takes grid column i's width, truncated to
            // int, and records beyond the grid's column count lose their width.
            foreach (var col in viewRecords)
            {
                if (iIndex < gridView.ColumnCount)
                {
                    col.ViewWidth = (int)gridView.GetColumnWidth(iIndex);
                }
                else
                {
                    col.ViewWidth = null;
                }
                iIndex++;
            }
        }
        /// <summary>
        /// Returns the ColumnMatch and ColumnComparision join as a symbol
        /// </summary>
        /// <param name="columnMatch">Match loop</param>
        /// <param name="columnComparision">Compare loop</param>
        /// <returns></returns>
        public static string ComparisonSymbol(ColumnMatch columnMatch, ColumnComparision columnComparision)
        {
            // For example, DoesNot with Contain gives "![-]"; an unlisted comparison yields only
            // "!" or an empty string.
            StringBuilder sbResult = new StringBuilder();
            // do the Not
            if (columnMatch == ColumnMatch.DoesNot)
            {
                sbResult.Append("!");
            }

            switch (columnComparision)
            {
                case ColumnComparision.Equal:
                    sbResult.Append("=");
                    break;
                case ColumnComparision.Start_With:
                    sbResult.Append("[-");
                    break;
                case ColumnComparision.End_With:
                    sbResult.Append("-]");
                    break;
                case ColumnComparision.Contain:
                    sbResult.Append("[-]");
                    break;
                case ColumnComparision.Match_WildCard:
                    sbResult.Append("*=");
                    break;
                case ColumnComparision.Match_Regular_Expression:
                    sbResult.Append("g=");
                    break;
            } // switch
            return sbResult.ToString();
        }
    }
}
