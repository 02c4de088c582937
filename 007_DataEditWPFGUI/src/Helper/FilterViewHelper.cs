using System.Linq;
using DataEdit.Engine.FilterFrame.Constant;
using DataEdit.Engine.FilterFrame.Filters;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;

namespace DataEdit.WPFGUI.Helper
    {
    /// <summary>Class that handles a filter view.</summary>
    public static class FilterViewHelper
        {
        /// <summary>Makes the filter empty.</summary>
        /// <param name="cellIterator">Iterator for cell values.</param>
        /// <param name="inclusive">True for inclusive, false for exclusive.</param>
        /// <param name="filterValue">The filter value.</param>
        /// <returns>The filter.</returns>
        public static Filter_Root MakeFilterEmpty(CellIteratorSource cellIterator, bool inclusive, string filterValue)
            {
            var filter = new Filter_Root();
            // With several columns, an inclusive filter keeps a row that matches any column;
            // otherwise every column's condition must hold.
            if (inclusive && cellIterator.Bounds.Width > 1)
                    filter.Match = GroupMatch.Any;
            else
                    filter.Match = GroupMatch.All;

            foreach (Column colI in cellIterator.Columns())
                {
                var filterAdd = new Filter_Text_Compare(colI);
                filterAdd.Match = inclusive ? ElementMatchText.Does : ElementMatchText.DoesNot;
                filterAdd.CompareValue = filterValue;
                filter.Filters.Add(filterAdd);
                }
            return filter;
            }

        /// <summary>Makes the filter from selection.</summary>
        /// <param name="cellIterator">Iterator for obtaining cell values.</param>
        /// <param name="inclusive">True to make the filter as inclusive, false for exclusive.</param>
        /// <returns>The filter as configured.</returns>
        public static Filter_Root MakeFilterFromSelection(CellIteratorSource cellIterator, bool inclusive)
            {
            Filter_Root filterRoot = new Filter_Root();
            if (inclusive)
                {
                if (cellIterator.Bounds.Width > 1)
                    filterRoot.Match = GroupMatch.Any;
                }
            else
                filterRoot.Match = GroupMatch.All;
            UpdateFilterFromSelection(cellIterator, filterRoot, inclusive);
            return filterRoot;
            }

        /// <summary>Updates a filter from selection.</summary>
        /// <param name="cellIterator">Iterator for obtaining cell values.</param>
        /// <param name="filterRoot">The filter root to overwrite.</param>
        /// <param name="inclusive">True to make the filter as inclusive, false for exclusive.</param>
        /// <returns>The updated filter result.</returns>
        public static Filter_Root UpdateFilterFromSelection(CellIteratorSource cellIterator, Filter_Root filterRoot, bool inclusive)
            {
            if (filterRoot == null)
                return null;

            // Distinct values are gathered per column, so a value repeated across rows yields one
            // condition.
            System.Collections.Generic.Dictionary<Column, System.Collections.Generic.HashSet<string>> dictColumns
                = new System.Collections.Generic.Dictionary<Column, System.Collections.Generic.HashSet<string>>();
            System.Collections.Generic.HashSet<string> hashValues;
            foreach (Column colI in cellIterator.Columns())
                {
                if (!dictColumns.TryGetValue(colI, out hashValues))
                    {
                    hashValues = new System.Collections.Generic.HashSet<string>();
                    dictColumns.Add(colI, hashValues);
                    }
                foreach (Row rowI in cellIterator.Rows())
                    hashValues.Add(rowI[colI]);
                }

            Filter_Group groupFilter;
            // New conditions go straight into the root when it is empty or for a single cell;
            // otherwise they go into a new group beside the existing filters, which an inclusive
            // selection matches on any of its conditions.
            if (filterRoot.Filters.Count == 0 || cellIterator.Bounds.Size == 1)
                groupFilter = filterRoot;
            else
                {
                groupFilter = new Filter_Group();
                if (inclusive)
                    groupFilter.Match = GroupMatch.Any;
                filterRoot.Filters.Add(groupFilter);
                }
            // Columns are ordered by ordinal and values sorted, so the same selection always
            // builds the same filter order.
            foreach (Column colI in dictColumns.Keys.OrderBy(col => col.Ordinal))
                {
                if (dictColumns.TryGetValue(colI, out hashValues))
                    {
                    foreach (string strJ in hashValues.OrderBy(val => val))
                        {
                        // Text columns compare as text; other types use a value comparison typed
                        // by the column.
                        if (colI.ColumnType == TextType.Text)
                            {
                            var filterAdd = new Filter_Text_Compare(colI);
                            filterAdd.Comparison = ComparisonText.Equal;
                            filterAdd.Match = inclusive ? ElementMatchText.Does : ElementMatchText.DoesNot;
                            filterAdd.CompareValue = strJ;
                            groupFilter.Filters.Add(filterAdd);
                            }
                        else
                            {
                            var filterAdd = new Filter_Value_Compare(colI);
                            filterAdd.FilterType = colI.ColumnType;
                            filterAdd.Comparison = ComparisonValue.Equal;
                            filterAdd.Match = inclusive ? ElementMatchValue.Is : ElementMatchValue.IsNot;
                            filterAdd.CompareValue = strJ;
                            groupFilter.Filters.Add(filterAdd);
                            }
                        }
                    }
                }
            return filterRoot;
            }
        }
    }
