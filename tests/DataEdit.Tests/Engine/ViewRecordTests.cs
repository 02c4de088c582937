using System.IO;
using System.Linq;
using DataEdit.Engine.Document;
using DataEdit.Engine.Document.DocumentViewRecord.Helper;
using DataEdit.Engine.Document.DocumentViewRecord.ViewLayout;
using DataEdit.Engine.Document.DocumentViewRecord.ViewLayout.Model;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using Xunit;

namespace DataEdit.Tests.Engine
{
    /// <summary>
    /// A view layout saved to a file and applied to another document (the clipboard paths need WPF).
    /// </summary>
    public class ViewRecordTests
    {
        private static DataDocument Letters()
        {
            return TestData.Document(new[] { "A", "B", "C" }, new[] { "1", "2", "3" });
        }

        [Fact]
        public void ViewLayoutTakenFromAViewIsSavedAndAppliedToAnotherDocument()
        {
            View view = Letters().MainView.DataView;
            view.ViewColumns.AlignWith(new[] { view.ViewColumns[2], view.ViewColumns[0], view.ViewColumns[1] });
            view.ViewColumns.Single(column => column.Column.Name == "B").Visible = false;
            Assert.Equal("C,A", TestData.Names(view));

            // as the grid's GetLayout takes it
            ViewLayoutRecord layout = new ViewLayoutRecord();
            layout.Columns.Load(view.ViewColumns.Select(column => new ColumnViewRecord(column)));
            string fileName = Path.Combine(Path.GetTempPath(), "de-tests-" + System.Guid.NewGuid() + ".layout");
            try
            {
                layout.ToFile(fileName);
                ViewLayoutRecord loaded = ViewLayoutRecordExtensions.FromFile(fileName);

                View other = Letters().MainView.DataView;
                loaded.Columns.ApplyTo(other);
                Assert.Equal("C,A", TestData.Names(other));
                Assert.Equal("3,1", TestData.Text(other));
            }
            finally
            {
                File.Delete(fileName);
            }
        }
    }
}
