/*
 * Builds a fixed PreviewTable with three columns, One, Two and Three, and four rows. Each cell
 * holds text naming its position, so row 2, column 1 holds R2C1.
 */
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using WelmeLio.Core.TextTable.Storage.TextStore.Storage;

namespace DataStream.WPFGUI.WindowViewModel.Preview.PreviewStore;

public class PreviewData
{
    public static PreviewTable CreateStore()
    {
        var table = new PreviewTable { Columns = { { "One", null }, { "Two", null }, { "Three", null } } };
        // Each row is added to the table before its cells are filled by column index.
        var row = table.CreateRow();
        table.Rows.Add(row);
        row[0] = "R0C0";
        row[1] = "R0C1";
        row[2] = "R0C2";

        row = table.CreateRow();
        table.Rows.Add(row);
        row[0] = "R1C0";
        row[1] = "R1C1";
        row[2] = "R1C2";

        row = table.CreateRow();
        table.Rows.Add(row);
        row[0] = "R2C0";
        row[1] = "R2C1";
        row[2] = "R2C2";

        row = table.CreateRow();
        table.Rows.Add(row);
        row[0] = "R3C0";
        row[1] = "R3C1";
        row[2] = "R3C2";

        return table;
    }
}
