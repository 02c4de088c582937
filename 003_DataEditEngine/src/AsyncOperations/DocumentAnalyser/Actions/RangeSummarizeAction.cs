/*
 * Summarises the non-empty cells reached by an iterator over a cell source. For text it records
 * the count, the total, minimum, average and maximum length, and totals of letter-or-digit
 * characters and of words. For values that parse as numbers in the given culture it records the
 * count, total, minimum, average and maximum. Execute keeps running values in the summary and
 * recomputes each average after every cell rather than once at the end. Parsing goes through the
 * Number text type, and the parsed object is then converted to decimal. A stop reported by the
 * running callback at the start or at the end yields null instead of a partial result.
 */
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using DataEdit.Engine.AsyncOperations.DocumentAnalyser.Actions.Model;
using DataEdit.Engine.AsyncOperations.DocumentAnalyser.Actions.Shared;
using DataEdit.Engine.AsyncOperations.DocumentAnalyser.Interface;
using System;
using System.Globalization;

namespace DataEdit.Engine.AsyncOperations.DocumentAnalyser.Actions
{
    public class RangeSummarizeAction : CellIterationAction, IAnalysisAction<RangeSummary>
    {
        private readonly ICellSource _cellSource;
        private readonly CultureInfo _cultureInfo;

        /// <summary>
        /// Text type used only to parse numbers in GetNumber.
        /// </summary>
        private readonly TextType _sortType = TextType.Number;


        public RangeSummarizeAction(ICellSource cellSource, ICellIterator cellIterator, CultureInfo cultureInfo)
            : base(cellIterator)
        {
            _cellSource = cellSource;
            _cultureInfo = cultureInfo;
        }


        public RangeSummary Execute(Func<bool> funcRunning)
        {
            // Starting count used when the first numeric cell is found.
            int _sinlgeCell = 1;
            RangeSummary rangeSummary = new RangeSummary();

            // Prepare
            if (!funcRunning())
            {
                return null;
            }

            rangeSummary.CellCountText = 0.0M;
            rangeSummary.TextLengthTotal = 0.0M;
            // These are sentinels, so the first non-empty cell sets both the minimum and the
            // maximum. They are reset to zero below if no text cell is found.
            rangeSummary.TextLengthMinimum = decimal.MaxValue;
            rangeSummary.TextLengthAverage = 0.0M;
            rangeSummary.TextLengthMaximum = decimal.MinValue;
            rangeSummary.TextCharsTotal = 0.0M;
            rangeSummary.TextWordsTotal = 0.0M;
            // The number fields stay null until a numeric cell appears, so a range with no numbers
            // reports null rather than zero.
            rangeSummary.CellCountNumber = null;
            rangeSummary.NumberTotal = null;
            rangeSummary.NumberMinimum = null;
            rangeSummary.NumberAverage = null;
            rangeSummary.NumberMaximum = null;

            // Analyse
            Iterator.MoveFirst();
            while (funcRunning() && Iterator.IsValid())
            {
                string strValue = GetValue(Iterator.Position);
                if (!string.IsNullOrEmpty(strValue))
                {
                    rangeSummary.CellCountText++;
                    rangeSummary.TextLengthTotal += strValue.Length;
                    rangeSummary.TextLengthMinimum = Math.Min(rangeSummary.TextLengthMinimum, strValue.Length);
                    // For example, lengths 2 and 5 give a total of 7 over 2 cells and an average
                    // of 3.5.
                    rangeSummary.TextLengthAverage = (rangeSummary.TextLengthTotal / rangeSummary.CellCountText);
                    rangeSummary.TextLengthMaximum = Math.Max(rangeSummary.TextLengthMaximum, strValue.Length);

                    CountCharsWords(strValue, rangeSummary);

                    decimal? nValue = GetNumber(strValue);
                    if (nValue.HasValue)
                    {
                        // The first numeric cell seeds every number field; later cells fold into
                        // them.
                        if (rangeSummary.CellCountNumber == null)
                        {
                            rangeSummary.CellCountNumber = _sinlgeCell;
                            rangeSummary.NumberTotal = nValue.Value;
                            rangeSummary.NumberMinimum = nValue.Value;
                            rangeSummary.NumberAverage = nValue.Value;
                            rangeSummary.NumberMaximum = nValue.Value;
                        }
                        else
                        {
                            rangeSummary.CellCountNumber++;
                            rangeSummary.NumberTotal = (rangeSummary.NumberTotal.GetValueOrDefault() + nValue.Value);
                            rangeSummary.NumberMinimum = Math.Min(rangeSummary.NumberMinimum.Value, nValue.Value);
                            // For example, values 4, 10 and 1 give a total of 15, a count of 3, an
                            // average of 5, a minimum of 1 and a maximum of 10.
                            rangeSummary.NumberAverage = (rangeSummary.NumberTotal.GetValueOrDefault() / rangeSummary.CellCountNumber.GetValueOrDefault());
                            rangeSummary.NumberMaximum = Math.Max(rangeSummary.NumberMaximum.Value, nValue.Value);
                        }
                    }
                }

                // Next
                Iterator.MoveNext();
            }

            // Without any text cell, the sentinels would otherwise be returned as extreme values.
            if (rangeSummary.CellCountText == decimal.Zero)
            {
                rangeSummary.TextLengthMinimum = 0.0M;
                rangeSummary.TextLengthMaximum = 0.0M;
            }

            // Complete
            if (!funcRunning())
            {
                return null;
            }
            return rangeSummary;
        }


        private string GetValue(ICell cell)
        {
            return _cellSource[cell.Row, cell.Column];
        }

        /// <summary>
        /// Adds letters and digits to TextCharsTotal and words to TextWordsTotal. A word starts at
        /// any character, punctuation included, that follows whitespace, a separator or the start
        /// of the text.
        /// </summary>
        private void CountCharsWords(string textValue, RangeSummary rangeSummary)
        {
            if (string.IsNullOrEmpty(textValue))
            {
                return;
            }

            char chCurrent;
            bool bNextCharNewWord = true;
            for (int loop=0; loop<textValue.Length; loop++)
            {
                chCurrent = textValue[loop];

                // Punctuation and spaces are not counted as characters.
                if (char.IsLetterOrDigit(chCurrent))
                {
                    rangeSummary.TextCharsTotal++;
                }

                // For example, "ab  cd" gives 4 characters and 2 words, and "- x" gives 1
                // character and 2 words.
                if (char.IsWhiteSpace(chCurrent) || char.IsSeparator(chCurrent))
                {
                    bNextCharNewWord = true;
                    continue;
                }
                else if (bNextCharNewWord)
                {
                    rangeSummary.TextWordsTotal++;
                    bNextCharNewWord = false;
                    continue;
                }
            }
        }

        /// <summary>
        /// Parses with the number text type and the given culture, as a decimal.
        /// </summary>
        private decimal? GetNumber(string textValue)
        {
            if (_sortType.TryParseValue(_cultureInfo, textValue, out object parsed) == true)
            {
                // Convert.ToDecimal turns the boxed parse result into a decimal, using the same
                // culture for any text conversion.
                return Convert.ToDecimal(parsed, _cultureInfo);
            }
            else
            {
                return null;
            }
        }
    }
}
