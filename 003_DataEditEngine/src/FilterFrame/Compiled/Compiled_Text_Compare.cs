using DataEdit.Engine.FilterFrame.Compiled.Shared;
using DataEdit.Engine.FilterFrame.Constant;
using DataEdit.Engine.FilterFrame.Filters;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using System;

namespace DataEdit.Engine.FilterFrame.Compiled
{
    /// <summary>
    /// Defines a compiled text compare. This object is immutable
    /// </summary>
    public class Compiled_Text_Compare : Compiled_Text_Base
    {
        private readonly ComparisonText _comparison;
        private readonly StringComparison _stringComparison;

        /// <summary>
        /// Constructor that takes a text compare filter
        /// </summary>
        /// <param name="filter">The filter to be compiled</param>
        public Compiled_Text_Compare(Filter_Text_Compare filter)
            : base(filter, filter.Match == ElementMatchText.DoesNot)
        {
            _comparison = filter.Comparison;
            _stringComparison = MatchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
        }

        public ComparisonText Comparison => _comparison;

        /// <summary>
        /// Check to see if the rule match the row
        /// </summary>
        /// <param name="rowSource">Row to check</param>
        /// <param name="rowIndex">Row index check is being taken at.</param>
        /// <returns>True if match otherwise false</returns>
        public override bool IsRowMatch(Row rowSource, int rowIndex)
        {
            string value = GetTextValue(rowSource, IgnoreAccents);

            bool hasMatch = false;

            // An empty cell matches only Equal, and only with an empty CompareValue; the other
            // modes stay false before inversion.
            if (string.IsNullOrEmpty(value))
            {
                switch (_comparison)
                {
                    case ComparisonText.Equal:
                        hasMatch = string.IsNullOrEmpty(CompareValue);
                        break;
                    case ComparisonText.Start_With:
                    case ComparisonText.End_With:
                    case ComparisonText.Contain:
                        break;
                }
            }
            else
            {
                switch (_comparison)
                {
                    case ComparisonText.Start_With:
                        hasMatch = value.StartsWith(CompareValue, _stringComparison);
                        break;
                    case ComparisonText.End_With:
                        hasMatch = value.EndsWith(CompareValue, _stringComparison);
                        break;
                    case ComparisonText.Contain:
                        hasMatch = value.IndexOf(CompareValue, _stringComparison) != -1;
                        break;
                    case ComparisonText.Equal:
                        hasMatch = value.Equals(CompareValue, _stringComparison);
                        break;
                }
            }

            return ApplyInvert(hasMatch);
        }
    }
}
