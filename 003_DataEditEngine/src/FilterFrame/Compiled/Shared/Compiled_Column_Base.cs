/*
 * Binds a compiled filter to one column and gives subclasses two ways to read a cell: as text with
 * optional accent removal, or parsed into a comparable value of a given type in the filter's
 * culture. A string overload runs the same parse for the filter's own compare string, so cell and
 * compare value follow the same parsing rules.
 */
using DataEdit.Engine.FilterFrame.Filters.Shared;
using WelmeLio.Core.Text.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using System;
using System.Globalization;
using TextType = WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant.TextType;

namespace DataEdit.Engine.FilterFrame.Compiled.Shared
{
    public abstract class Compiled_Column_Base : Compiled_Base
    {
        private readonly Column _colFilter;

        protected Compiled_Column_Base(Filter_Column_Base filter, bool invert, CultureInfo cultureInfo) : base(invert, cultureInfo)
        {
            _colFilter = filter.Column;
        }

        public Column Column => _colFilter;

        public override bool IsPreviewMatch(Row rowSource, int rowIndex, Column column)
        {
            // Preview applies only when the previewed column is the filtered one. Otherwise the
            // row test is skipped and the result is false.
            return Equals(column, _colFilter) && IsRowMatch(rowSource, rowIndex);
        }
        protected string GetTextValue(Row rowSource, bool ignoreAccents)
        {
            return GetTextValue(rowSource, _colFilter, ignoreAccents);
        }
        protected string GetTextValue(Row rowSource, Column colSource, bool ignoreAccents)
        {
            // A missing column gives null, while a present column with an empty cell gives an
            // empty string, so callers can tell the two apart.
            if (colSource == null) return null;

            string valueSource = rowSource[colSource];
            if (string.IsNullOrEmpty(valueSource)) return string.Empty;

            if (ignoreAccents)
            {
                return DiacriticsHelper.RemoveDiacritics(valueSource);
            }

            return valueSource;
        }

        protected IComparable GetValue(Row rowSource, TextType textType)
        {
            return GetValue(rowSource, _colFilter, textType, false);
        }
        protected IComparable GetValue(Row rowSource, TextType textType, bool ignoreAccents)
        {
            return GetValue(rowSource, _colFilter, textType, ignoreAccents);
        }

        protected IComparable GetValue(Row rowSource, Column colSource, TextType textType, bool ignoreAccents)
        {
            // Text goes through GetTextValue, so an empty text cell yields an empty string that
            // still compares, while other types yield null for empty cells.
            if (textType == TextType.Text)
            {
                return GetTextValue(rowSource, colSource, ignoreAccents);
            }

            if (colSource == null) return null;

            string sourceValue = rowSource[colSource];
            if (string.IsNullOrEmpty(sourceValue)) return null;

            // The success flag is discarded. Only an out value that is IComparable is returned,
            // and anything else becomes null.
            _ = textType.TryParseValue(Culture, sourceValue, out object value);
            return value as IComparable;
        }

        protected IComparable GetValue(string valueSource, TextType textType)
        {
            if (string.IsNullOrEmpty(valueSource)) return null;
            // Unlike the row overloads, text here is returned as is, without accent removal.
            if (textType == TextType.Text) return valueSource;

            _ = textType.TryParseValue(Culture, valueSource, out object value);
            return value as IComparable;
        }
    }
}
