// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
using System.Linq;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;

namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions
{
    /// <summary>
    /// Reads a cell address as a spreadsheet writes it: "B3" a cell, "B" a column's header, "3" a
    /// row's header (the reverse of Cell.MakeLocationText).
    /// </summary>
    public static class LocationExtensions
    {
        /// <summary>The address without blanks, in upper case ("" for null).</summary>
        public static string CleanLocation(this string text)
        {
            return new string((text ?? string.Empty).Where(c => !char.IsWhiteSpace(c)).ToArray()).ToUpperInvariant();
        }

        /// <summary>The cell the address names; Cell.Empty when it names none.</summary>
        public static Cell ParseLocation(this string text)
        {
            string location = text.CleanLocation();
            int index = 0;
            int column = 0;
            while (index < location.Length && location[index] >= 'A' && location[index] <= 'Z')
            {
                column = column * 26 + (location[index] - 'A' + 1);
                index++;
            }

            string rowText = location.Substring(index);
            int row = 0;
            if (rowText.Length > 0 && (!int.TryParse(rowText, out row) || row < 1))
            {
                return Cell.Empty;
            }

            if (column == 0 && row == 0)
            {
                return Cell.Empty;
            }
            return new Cell(column - 1, row - 1);
        }
    }
}
