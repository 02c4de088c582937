/*
 * Joins a temporary CSV keyed on Id onto a three-row document and compares the resulting names and
 * cells, and then the state after undo, as comma and bar separated text. It then runs a second
 * mapping on the restored document. The CSV is written once and read by both runs. It is deleted
 * in the finally block even when an assert fails.
 */
using System;
using System.IO;
using DataApp.Shared.Engine.Actions.Model;
using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Container;
using DataApp.Shared.Engine.ExchangeEdit.Macro;
using DataEdit.Engine.Actions.Direct.Auto;
using DataEdit.Engine.Actions.Shared;
using DataEdit.Engine.Document;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using Xunit;

namespace DataEdit.Tests.Engine
{
    /// <summary>
    /// Import join: rows of a CSV file matched to the document's rows on a key column.
    /// </summary>
    public class ImportJoinTests
    {
        [Fact]
        public void ImportJoinFillsEmptyCellsAndNewColumnsOfMatchingRows()
        {
            // A GUID in the name keeps separate runs from sharing the file.
            string source = Path.Combine(Path.GetTempPath(), "de-tests-" + Guid.NewGuid().ToString("N") + ".csv");
            File.WriteAllText(source, "Id,City,Zip\r\n1,Leeds,LS1\r\n2,York,YO1\r\n");
            try
            {
                // Row 1 has an empty City to fill and row 2 already holds Hull. Row 3's Id does
                // not occur in the CSV.
                DataDocument document = TestData.Document(new[] { "Id", "Name", "City" },
                    new[] { "1", "Ann", "" }, new[] { "2", "Bob", "Hull" }, new[] { "3", "Cy", "" });
                View view = document.MainView.DataView;
                ActionContext context = TestData.Context(document, CellSelection.AllRange());
                // SourceMappings is indexed by source column. Id goes to target column 0 and City
                // to target column 2, and -1 makes Zip a new column, as the asserts below bear
                // out. KeyMap(0, 0) pairs the two Id columns.
                CmdActionImportJoin command = new CmdActionImportJoin()
                {
                    Source = AdapterMacros.CreateCSVFileAdaptor(source, new ConfigurationCSV(), ExchangeOptionsCSV.Default()),
                    SourceMappings = new int?[] { 0, 2, -1 },
                    KeyMappings = new[] { new KeyMap(0, 0) }
                };

                // The returned capture is kept so the same change can be undone below.
                ActionCapture capture = TestData.RunAsync(command, context, null);
                Assert.Equal("Id,Name,City,Zip", TestData.Names(view));
                // Only empty cells are filled: Bob keeps Hull although the CSV says York. Cy has
                // no matching row, so both his City and the new Zip stay empty.
                Assert.Equal("1,Ann,Leeds,LS1|2,Bob,Hull,YO1|3,Cy,,", TestData.Text(view));

                // Undo drops the added Zip column and empties Ann's City again.
                capture.Undo();
                Assert.Equal("Id,Name,City", TestData.Names(view));
                Assert.Equal("1,Ann,|2,Bob,Hull|3,Cy,", TestData.Text(view));

                // A source column mapped onto the target's key column is left out, so Zip still gets its own values.
                command = new CmdActionImportJoin()
                {
                    Source = AdapterMacros.CreateCSVFileAdaptor(source, new ConfigurationCSV(), ExchangeOptionsCSV.Default()),
                    SourceMappings = new int?[] { 0, 0, -1 },
                    KeyMappings = new[] { new KeyMap(0, 0) }
                };
                // This runs on the undone document, so Ann's City is empty again before the second
                // join.
                TestData.RunAsync(command, context, null);
                Assert.Equal("1,Ann,,LS1|2,Bob,Hull,YO1|3,Cy,,", TestData.Text(view));
            }
            finally
            {
                File.Delete(source);
            }
        }
    }
}
