/*
 * Parses a name cell into five parts for new columns; Process returns the cell unchanged. Split
 * first handles a comma, then peels a title from the front and a suffix and last name from the
 * back, and what is left is the first name and the middle names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules
{
    /// <summary>
    /// Splits a person's name into Title, First, Middle, Last and Suffix columns (added after the
    /// source columns as "Column Title" and so on). "Last, First Middle" is read too. The cell
    /// itself is left as it is.
    /// </summary>
    public class RuleOperationCell_SplitName : RuleOperationCell_Base
    {
        public override RuleTypeOperatorCell RuleType => RuleTypeOperatorCell.OperatorCellSplitName;

        /// <summary>
        /// This order must match the order of the array Split returns, because names and values are
        /// paired by position.
        /// </summary>
        private static readonly String[] Parts = { "Title", "First", "Middle", "Last", "Suffix" };
        /// <summary>
        /// Titles and suffixes are matched ignoring case, after trailing dots are trimmed, so "Dr."
        /// and "DR" both match.
        /// </summary>
        private static readonly HashSet<String> Titles = new HashSet<String>(StringComparer.OrdinalIgnoreCase) { "mr", "mrs", "ms", "miss", "dr", "prof", "sir", "rev" };
        private static readonly HashSet<String> Suffixes = new HashSet<String>(StringComparer.OrdinalIgnoreCase) { "jr", "sr", "ii", "iii", "iv", "phd", "md", "esq" };

        public override String Process(String value, CellContext context)
        {
            return value;
        }

        public override IEnumerable<String> SplitColumnNames(String columnName)
        {
            return Parts.Select(p => columnName + " " + p);
        }

        public override String[] Split(String value)
        {
            String title = String.Empty, suffix = String.Empty, last = String.Empty;
            String text = (value ?? String.Empty).Trim();
            // Only a comma after the first character counts, so a leading comma is not read as the
            // "Last, First" form.
            Int32 comma = text.IndexOf(',');
            if (comma > 0)
            {
                String after = text.Substring(comma + 1).Trim();
                String before = text.Substring(0, comma).Trim();
                // "John Smith, Jr." takes the suffix from after the comma, while "Smith, John"
                // makes the part before the comma the last name.
                if (Suffixes.Contains(after.TrimEnd('.')))
                {
                    suffix = after;
                    text = before;
                }
                else
                {
                    last = before;
                    text = after;
                }
            }
            List<String> words = text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            if (words.Count > 0 && Titles.Contains(words[0].TrimEnd('.')))
            {
                title = words[0];
                words.RemoveAt(0);
            }
            // The count must be above 1, so a lone word is never taken as a suffix.
            if (words.Count > 1 && Suffixes.Contains(words[words.Count - 1].TrimEnd('.')))
            {
                suffix = words[words.Count - 1];
                words.RemoveAt(words.Count - 1);
            }
            // The last word becomes the last name only when the comma form has not set one
            // already.
            if (last.Length == 0 && words.Count > 1)
            {
                last = words[words.Count - 1];
                words.RemoveAt(words.Count - 1);
            }
            String first = words.Count > 0 ? words[0] : String.Empty;
            String middle = String.Join(" ", words.Skip(1));
            // For example, "Dr. John Paul Smith Jr." gives "Dr.", "John", "Paul", "Smith", "Jr.",
            // and "Smith, John A." gives an empty title, "John", "A.", "Smith" and an empty
            // suffix.
            return new[] { title, first, middle, last, suffix };
        }
    }
}
