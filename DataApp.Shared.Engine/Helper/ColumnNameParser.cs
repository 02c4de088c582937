using System;
using System.Globalization;

namespace DataApp.Shared.Engine.Helper
{
    /// <summary>
    /// Reads a column reference in an expression or template: "+2" or "-2" is a column after or
    /// before the current one, "#3" the third column, "3" a bare number, "[Name]" a bracketed
    /// name, and anything else a plain name.
    /// </summary>
    public class ColumnNameParser
    {
        public enum Disposition
        {
            Invalid,
            NameOnly,
            NumberOnly,
            Folder,
            ColumnIndex,
            Behind,
            Forward
        }

        public Disposition ColumnDisposition { get; private set; }

        public string ColumnName { get; private set; }

        public int ColumnNumber { get; private set; }

        /// <summary>True when the text is a column reference of some kind.</summary>
        public bool ProcessName(string name)
        {
            ColumnDisposition = Disposition.Invalid;
            ColumnName = null;
            ColumnNumber = 0;

            string text = name?.Trim();
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }

            if (text.Length > 1 && (text[0] == '+' || text[0] == '-' || text[0] == '#') && TryNumber(text.Substring(1)))
            {
                ColumnDisposition = text[0] == '+' ? Disposition.Forward : text[0] == '-' ? Disposition.Behind : Disposition.ColumnIndex;
                return true;
            }
            if (TryNumber(text))
            {
                ColumnDisposition = Disposition.NumberOnly;
                return true;
            }
            if (text.Length > 2 && text[0] == '[' && text[text.Length - 1] == ']')
            {
                ColumnName = text.Substring(1, text.Length - 2);
                ColumnDisposition = Disposition.Folder;
                return true;
            }
            ColumnName = text;
            ColumnDisposition = Disposition.NameOnly;
            return true;
        }

        private bool TryNumber(string text)
        {
            if (int.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out int number))
            {
                ColumnNumber = number;
                return true;
            }
            return false;
        }
    }
}
