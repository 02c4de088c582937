using System;
using System.IO;

namespace DataApp.Shared.Engine.Exchange.Stage
{
    /// <summary>
    /// A row buffer over a schema it does not own: its Columns are the schema given, so its rows
    /// line up with that schema's columns. Its rows can be written to and read back from a binary
    /// form (the schema itself is not written).
    /// </summary>
    public class StageTableHeadless : StageTable
    {
        public StageTableHeadless(StageColumnCollection schema)
            : base(schema)
        {
        }

        /// <summary>
        /// The rows written by WriteBinary, over the given schema.
        /// </summary>
        public StageTableHeadless(BinaryReader readerStream, StageColumnCollection schema)
            : base(schema)
        {
            Int32 rowCount = readerStream.ReadInt32();
            for (Int32 rowIndex = 0; rowIndex < rowCount; rowIndex++)
            {
                StageRow row = CreateRow();
                Int32 cellCount = readerStream.ReadInt32();
                for (Int32 cellIndex = 0; cellIndex < cellCount; cellIndex++)
                {
                    row[cellIndex] = readerStream.ReadBoolean() ? readerStream.ReadString() : null;
                }
                Rows.Add(row);
            }
        }

        /// <summary>
        /// Writes the rows: their count, then per row its cell count and cells (null cells kept).
        /// </summary>
        public void WriteBinary(BinaryWriter writerStream)
        {
            writerStream.Write(Rows.Count);
            foreach (StageRow row in Rows)
            {
                writerStream.Write(row.Count);
                for (Int32 cellIndex = 0; cellIndex < row.Count; cellIndex++)
                {
                    String cell = row[cellIndex];
                    writerStream.Write(cell != null);
                    if (cell != null)
                    {
                        writerStream.Write(cell);
                    }
                }
            }
        }
    }
}
