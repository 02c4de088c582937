/*
 * Checks window models from DataEdit without a window. It covers which profile and options a
 * clipboard import reads with, when the schema editor shows a copy-of column, and whether the
 * layout editor allows saving after a column move.
 */
using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.Engine.FormatList;
using DataApp.Shared.Engine.FormatList.Helper;
using DataApp.Shared.WPFGUI.ViewWindow.ImportText;
using DataApp.Shared.WPFGUI.ViewWindow.ImportText.Params;
using DataEdit.Engine.Helper;
using DataEdit.WPFGUI.Model;
using DataEdit.WPFGUI.ViewWindow.SchemaEdit.Constant;
using DataEdit.WPFGUI.ViewWindow.SchemaEdit.Model;
using DataEdit.WPFGUI.ViewWindow.SchemaEdit.View;
using DataEdit.WPFGUI.ViewWindow.ViewLayoutEdit;
using DataEdit.WPFGUI.ViewWindow.ViewLayoutEdit.Model;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using Xunit;

namespace DataEdit.Tests.Windows
{
    /// <summary>
    /// The models behind DataEdit's import, schema and view layout windows, where
    /// they run without WPF.
    /// </summary>
    public class EditWindowTests
    {
        /// <summary>
        /// Two runs: in one tabProfile makes profiles[1] the clipboard default with auto-detect
        /// off; in the other profiles[0] is the default and auto-detect is on.
        /// </summary>
        [Theory]
        [InlineData(true, false)]
        [InlineData(false, true)]
        public void ClipboardImportReadsWithTheClipboardProfileAndOptions(bool tabProfile, bool autoDetect)
        {
            // ResetDefaults fills the collection. Setting the two flags opposite leaves exactly
            // one of the first two profiles as the clipboard default.
            var profiles = new DataProfileCollection();
            DataProfileHelper.ResetDefaults(profiles);
            profiles[0].ClipboardDefault = !tabProfile;
            profiles[1].ClipboardDefault = tabProfile;
            var parameters = new ImportTextParams()
            {
                Configuration = new ConfigurationCSV(),
                ClipboardConfiguration = profiles.FindClipboardDefault().ToConfiguration(true),
                ClipboardOptions = new ExchangeOptionsCSV() { AutoDetectEnabled = autoDetect },
                ImportSource = WindowImportTextModel.ImportSource.Clipboard,
                SourceText = "1\tLeeds\n2\tYork"
            };

            // The source is read from SourceText because ImportSource is Clipboard. The using
            // block disposes it after the schema is read.
            using (ISource source = parameters.CreateAdaptor().CreateSource())
            {
                // Both runs must find two columns in the tab-separated text.
                Assert.Equal(2, source.OpenSchema().Count);
            }
        }

        [Fact]
        public void SchemaEditorShowsTheCopyOfColumnOnlyWhenOneIsSet()
        {
            var table = new Table();
            table.Columns.Add("Id", null);
            table.Columns.Add("City", null);

            var panel = new Schema_EditModel(new ColumnItemCollection(true) { SourceColumns = table.Columns });
            // A plain new column has no fill source, so no copy-of column is shown.
            panel.Columns = new[] { new ColumnEditItem("New Column") };
            Assert.Null(panel.FillColumn);
            // A column filled by Copy from City makes FillColumn point at that source column.
            panel.Columns = new[] { new ColumnEditItem("Copy", new ColumnEditItem(table.Columns[1]), ColumnFill.Copy) };
            Assert.Equal("City", panel.FillColumn.Column.Name);
        }

        [Fact]
        public void ViewLayoutEditorSavesAfterAMove()
        {
            var model = new WindowEditViewLayoutModel();
            model.ViewColumns.Add(new LayoutEditItem("Id"));
            model.ViewColumns.Add(new LayoutEditItem("City"));
            // Clearing the changed state here means only the Move below counts as a change.
            model.ViewColumns.ResetChanged();

            model.ViewColumns.Move(1, 0);

            // A reorder alone must be enough to allow the save operation.
            Assert.True(model.CanCompleteOperation("save"));
        }
    }
}
