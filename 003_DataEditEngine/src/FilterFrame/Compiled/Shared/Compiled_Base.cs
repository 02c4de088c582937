/*
 * Root of the compiled filters: it holds the invert flag and culture fixed at construction,
 * declares the per-row test, and offers a comparer factory keyed by data type. Subclasses compute
 * a raw match and pass it through ApplyInvert, so negation is handled in one place. Preview checks
 * default to the full row test.
 */
using DataEdit.Engine.FilterFrame.Compiled.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using TextType = WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant.TextType;

namespace DataEdit.Engine.FilterFrame.Compiled.Shared
{
    public abstract class Compiled_Base : IFilterCompiled
    {
        private readonly bool _bInvert;
        private readonly CultureInfo _cultureInfo;

        protected Compiled_Base(bool invert, CultureInfo cultureInfo)
        {
            _bInvert = invert;
            // A null culture falls back to the culture current at construction time, and that
            // culture is kept for the life of the instance.
            _cultureInfo = cultureInfo ?? CultureInfo.CurrentCulture;
        }

        public bool Invert => _bInvert;
        public CultureInfo Culture => _cultureInfo;

        public abstract bool IsRowMatch(Row rowSource, int rowIndex);
        /// <summary>
        /// Column-bound subclasses narrow this so that a preview matches only when the previewed
        /// column is one they read.
        /// </summary>
        public virtual bool IsPreviewMatch(Row rowSource, int rowIndex, Column column) => IsRowMatch(rowSource, rowIndex);

        protected bool ApplyInvert(bool result) => _bInvert ? !result : result;

        /// <summary>
        /// Text and unlisted types get a culture-aware string comparer. matchCase false adds
        /// IgnoreCase and ignoreSymbols adds IgnoreSymbols, so with both set "a-b" and "AB" compare
        /// equal. Date-like types share a DateTime comparer, Text_Length uses long, Currency
        /// decimal and Logical bool, and none of these use the two flags.
        /// </summary>
        protected IComparer CreateComparer(TextType textType, bool matchCase, bool ignoreSymbols)
        {
            switch (textType)
            {
                case TextType.Text:
                    CompareOptions options = CompareOptions.None;
                    if (!matchCase) options |= CompareOptions.IgnoreCase;
                    if (ignoreSymbols) options |= CompareOptions.IgnoreSymbols;
                    return _cultureInfo.CompareInfo.GetStringComparer(options);

                case TextType.Date:
                case TextType.Date_and_Time:
                case TextType.Month_and_Year:
                    return Comparer<DateTime>.Default;

                case TextType.Text_Length:
                    return Comparer<long>.Default;

                case TextType.Currency:
                    return Comparer<decimal>.Default;

                case TextType.Logical:
                    return Comparer<bool>.Default;

                default:
                    CompareOptions opts = CompareOptions.None;
                    if (!matchCase) opts |= CompareOptions.IgnoreCase;
                    if (ignoreSymbols) opts |= CompareOptions.IgnoreSymbols;
                    return _cultureInfo.CompareInfo.GetStringComparer(opts);
            }
        }
    }
}
