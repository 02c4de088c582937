using DataEdit.Engine.Document;
using DataEdit.Tests.Engine;
using DataEdit.WPFGUI.ViewControl.ColumnSelectSort;
using DataEdit.WPFGUI.ViewControl.ColumnSelectSort.Model;
using Xunit;

namespace DataEdit.Tests.GUI
{
    /// <summary>
    /// The sort panel rebuilds its sort only when its picker's list counts a change: adding,
    /// moving and removing sort columns, and dropping them all, each count.
    /// </summary>
    public class SortPickerTests
    {
        [Fact]
        public void SortColumnsCountEachAddMoveRemoveAndClear()
        {
            DataDocument document = TestData.Document(new[] { "Name", "City" }, new[] { "Ann", "Oslo" });
            ColumnSelectSortControlModel picker = new ColumnSelectSortControlModel { SourceColumns = document.MainView.DataView.Columns };
            ColumnSortItemCollection sort = picker.ViewColumnsSort;
            int seen = sort.ChangeCount;
            bool Changed()
            {
                bool changed = sort.ChangeCount != seen;
                seen = sort.ChangeCount;
                return changed;
            }

            picker.ViewColumnsSource.SelectAllItems(true);
            picker.CommandAddColumn.Execute(null);
            Assert.Equal(2, sort.Count);
            Assert.True(Changed());

            sort.SetSelectedIndex(0);
            picker.CommandMoveDown.Execute(null);
            Assert.True(Changed());

            picker.CommandRemoveColumn.Execute(null);
            Assert.Single(sort);
            Assert.True(Changed());

            picker.SourceColumns = null;
            Assert.Empty(sort);
            Assert.True(Changed());
        }
    }
}
