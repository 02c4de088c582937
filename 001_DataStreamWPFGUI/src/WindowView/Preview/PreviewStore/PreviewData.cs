/*
 * Builds a fixed sample preview table with three columns, One, Two and Three, and four rows. Each
 * cell's text names its own position, so R2C1 is row index 2, column index 1. Each row is added to
 * the table before its cells are filled, and cells are addressed by column index.
 */
using WelmeLio.Core.TextTable.Storage.Shared.Storage;

namespace DataStream.WPFGUI.WindowView.Preview.PreviewStore
{
    public class PreviewData
    {
        public static PreviewTable CreateStore()
        {
            PreviewTable pt = new PreviewTable()
            {
                Columns =
                {
                    { "One" },
                    { "Two" },
                    { "Three" },
                }
            };

            PreviewRow row;


            row = pt.CreateRow();
            pt.Rows.Add(row);
            row[0] = "R0C0";
            row[1] = "R0C1";
            row[2] = "R0C2";

            row = pt.CreateRow();
            pt.Rows.Add(row);
            row[0] = "R1C0";
            row[1] = "R1C1";
            row[2] = "R1C2";

            row = pt.CreateRow();
            pt.Rows.Add(row);
            row[0] = "R2C0";
            row[1] = "R2C1";
            row[2] = "R2C2";

            row = pt.CreateRow();
            pt.Rows.Add(row);
            row[0] = "R3C0";
            row[1] = "R3C1";
            row[2] = "R3C2";

            return pt;
        }
    }
}
