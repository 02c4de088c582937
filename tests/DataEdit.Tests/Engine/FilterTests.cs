/*
 * Checks the filter tree's change events and the filters built from a cell selection. The first
 * test hangs a group and two elements under a root and records each FilterChanged call as
 * "Action:role". The second test builds filters with FilterViewHelper, compiles each root and
 * lists the indexes of the rows it keeps.
 */
using System.Collections.Generic;
using System.Linq;
using DataEdit.Engine.Document;
using DataEdit.Engine.FilterFrame.Compiled.Interface;
using DataEdit.Engine.FilterFrame.Events;
using DataEdit.Engine.FilterFrame.Filters;
using DataEdit.Engine.FilterFrame.Filters.Shared;
using DataEdit.WPFGUI.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using Xunit;

namespace DataEdit.Tests.Engine
{
    /// <summary>
    /// The filter tree as the filter editor edits it: each insert, move and removal reaches the
    /// root's FilterChanged, which the editor's list and the filter view follow.
    /// </summary>
    public class FilterTests
    {
        [Fact]
        public void FilterEditsReachTheRootsFilterChangedWithTheElementConcerned()
        {
            // The first array gives the column names and the second gives the single data row, so
            // table.Columns[0] is Region and table.Columns[1] is City.
            Table table = TestData.Document(new[] { "Region", "City" }, new[] { "North", "Leeds" }).DocumentTable;
            Filter_Root root = new Filter_Root();
            Filter_Group group = new Filter_Group();
            Filter_Element first = new Filter_Text_Compare(table.Columns[0]);
            Filter_Element second = new Filter_Value_Length(table.Columns[1]);
            List<string> heard = new List<string>();
            // Each event item is mapped to its role name so that the expected list reads by role;
            // an event for any other object would show up as "?" and fail the assertion.
            root.FilterChanged += (sender, args) => heard.Add(args.Action + ":" + (args.Item == group ? "group" : args.Item == first ? "first" : args.Item == second ? "second" : "?"));

            // The group goes under the root before anything goes into the group, so the later
            // inserts into group.Filters are heard through the root's handler.
            root.Filters.Insert(0, group);
            group.Filters.Insert(0, first);
            group.Filters.Insert(1, second);
            // After the two inserts the order is first, second; moving first to index 1 gives
            // second, first and raises "Moved:first".
            group.Filters.MoveItem(first, 1);
            // Removal is reported as "Removing", the action name the handler receives for the
            // removed element.
            group.Filters.Remove(second);

            Assert.Equal(new[] { "Added:group", "Added:first", "Added:second", "Moved:first", "Removing:second" }, heard);
            // After the move and the removal, only first is left in the group.
            Assert.Equal(new Filter_Element[] { first }, group.Filters);
        }

        [Fact]
        public void ExclusiveFiltersFromASelectionKeepTheRowsTheInclusiveOnesDrop()
        {
            // Row 0 is Leeds with 10, row 1 is Bath with an empty Amount, and row 2 is York with
            // an empty Amount.
            DataDocument document = TestData.Document(new[] { "City", "Amount" }, new[] { "Leeds", "10" }, new[] { "Bath", "" }, new[] { "York", "" });
            Table table = document.DocumentTable;
            View view = document.MainView.DataView;
            // Kept compiles the root once and tests every row index against it, so "1,2" means
            // rows 1 and 2 match.
            string Kept(Filter_Root root)
            {
                IFilterCompiled filter = root.Compile();
                return string.Join(",", Enumerable.Range(0, table.Rows.Count).Where(index => filter.IsRowMatch(table.Rows[index], index)));
            }

            // an empty cell in either column; the first two cities
            CellIteratorSource bothColumns = new CellIteratorSource(view, new CellRect(0, 0, 0, 1));
            CellIteratorSource twoCities = new CellIteratorSource(view, new CellRect(0, 1, 0, 0));
            // The inclusive empty filter over both columns keeps rows 1 and 2, the rows with an
            // empty Amount; the exclusive one keeps only row 0.
            Assert.Equal("1,2", Kept(FilterViewHelper.MakeFilterEmpty(bothColumns, true, string.Empty)));
            Assert.Equal("0", Kept(FilterViewHelper.MakeFilterEmpty(bothColumns, false, string.Empty)));
            // The inclusive filter keeps Leeds and Bath (rows 0 and 1); the exclusive filter keeps
            // York (row 2), the row the inclusive one drops.
            Assert.Equal("0,1", Kept(FilterViewHelper.MakeFilterFromSelection(twoCities, true)));
            Assert.Equal("2", Kept(FilterViewHelper.MakeFilterFromSelection(twoCities, false)));

            // an amount of 10, then the first two cities added to it
            Filter_Root amountThenCities = FilterViewHelper.MakeFilterFromSelection(new CellIteratorSource(view, new CellRect(0, 0, 1, 1)), true);
            // Alone, the amount filter keeps only row 0. The result 0,1 also includes Bath, whose
            // Amount is empty, so the added cities are not required on top of the amount of 10.
            Assert.Equal("0,1", Kept(FilterViewHelper.UpdateFilterFromSelection(twoCities, amountThenCities, true)));
        }
    }
}
