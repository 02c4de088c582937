using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using DataEdit.WPFGUI.Macro.Migration.Profiles;
using DataEdit.WPFGUI.Macro.Migration.Templates;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;

namespace DataEdit.WPFGUI.Macro.Migration.Helper
    {
    /// <summary>Class that handles helper routines.</summary>
    public static class MigrationHelper
        {
        /// <summary>
        /// Names longer than this are cut to this many characters after whitespace is collapsed.
        /// </summary>
        private const int c_intMaxNameLength = 256;
        /// <summary>
        /// An extension longer than this after cleaning is dropped from the list, not truncated.
        /// </summary>
        private const int c_intMaxExtLength = 64;

        /// <summary>Fixes the string by removing non-printable and non-permitted characters, and fixes length.</summary>
        /// <param name="strSource">The source string to process.</param>
        /// <returns>The processed string.</returns>
        public static string CleanName(string strSource)
            {
            // Collapses every whitespace run, including tabs and newlines, to one space before the
            // length cut, so "a\t\tb " becomes "a b".
            strSource = Regex.Replace(strSource, "\\s+", " ").Trim();
            // Truncation happens after trimming, so a cut can leave a trailing space when
            // character 256 follows a space.
            return strSource.Length <= c_intMaxNameLength ? strSource : strSource.Substring(0, c_intMaxNameLength);
            }

        /// <summary>Fixes the extension by removing invalid characters.</summary>
        /// <param name="strSource">The source string to process.</param>
        /// <returns>The processed string.</returns>
        public static string CleanExtension(string strSource)
            {
            if (string.IsNullOrEmpty(strSource))
                return string.Empty;
            var strbList = new StringBuilder();
            string strExt;
            // Each comma-separated part is cleaned on its own; the result joins them with commas
            // and no spaces.
            foreach (string strI in strSource.Split(','))
                {
                // Keeps only ASCII letters and digits and lowercases them, so " .CSV " gives
                // "csv". A part with no letters or digits becomes empty and is still appended, so
                // "csv,,txt" stays "csv,,txt".
                strExt = Regex.Replace(strI, "[^A-Z0-9]", string.Empty, RegexOptions.IgnoreCase).Trim().ToLower();
                if (strExt.Length <= c_intMaxExtLength)
                    {
                    if (strbList.Length > 0)
                        strbList.Append(',');
                    strbList.Append(strExt);
                    }
                }
            return strbList.ToString();
            }

        /// <summary>Finds the in the format collection.</summary>
        /// <param name="formatCollection">Collection of formats.</param>
        /// <param name="sfFind">The file to find.</param>
        /// <returns>The separator format.</returns>
        public static SeparatorFormat FindFromProfile(this SeparatorFormatCollection formatCollection, SeparatorFormat sfFind)
            {
            // Returns null when no profile matches, and also when the collection is empty.
            return formatCollection.FirstOrDefault(item => EqualsProfile(item, sfFind));
            }

        /// <summary>Returns equality of a separator file with another.</summary>
        /// <param name="sfLeft">The left separator format to compare.</param>
        /// <param name="sfRight">The right separator format to compare.</param>
        /// <returns>True if equal or if both are null, false if not.</returns>
        public static bool EqualsProfile(SeparatorFormat sfLeft, SeparatorFormat sfRight)
            {
            // Delimiters are compared case-insensitively and the header flag exactly; two nulls
            // count as equal, and one null never equals a non-null.
            return sfLeft == null && sfRight == null
                ? true
                : sfLeft == null || sfRight == null
                    ? false
                    : string.Equals(sfLeft.FieldOpen, sfRight.FieldOpen, StringComparison.OrdinalIgnoreCase)
                        && string.Equals(sfLeft.FieldSeparate, sfRight.FieldSeparate, StringComparison.OrdinalIgnoreCase)
                        && string.Equals(sfLeft.FieldClose, sfRight.FieldClose, StringComparison.OrdinalIgnoreCase)
                        && sfLeft.FirstRowHeader == sfRight.FirstRowHeader;
            }

        /// <summary>Automatically generates the column settings.</summary>
        /// <param name="colDest">The destination column to configure.</param>
        /// <param name="bOverwrite">True to overwrite, false to leave the original settings.</param>
        public static void AutoConfigure(this TemplateColumn colDest, bool bOverwrite)
            {
            // The fresh column holds the defaults for the current type; UpdateFromCopy decides
            // which of them reach colDest.
            var colSource = new TemplateColumn();
            switch (colDest.ColumnType)
                {
                case TextType.Text:
                    // Text columns only clear the width; with bOverwrite set, an existing width is
                    // still kept, because a null source width is never copied.
                    colSource.OuputWidth = null;
                    break;

                case TextType.Date:
                    colSource.Format = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
                    // Every word character of the pattern becomes a dash, so "M/d/yyyy" gives
                    // "-/-/----" as the placeholder for missing values.
                    colSource.NullText = Regex.Replace(colSource.Format, "\\w", "-");
                    colSource.Alignment = HAlignment.Right;
                    break;

                case TextType.Time:
                    colSource.Format = CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
                    colSource.NullText = Regex.Replace(colSource.Format, "\\w", "-");
                    colSource.Alignment = HAlignment.Right;
                    break;

                case TextType.DateTime:
                    // The pattern follows the current culture when this runs, so the same column
                    // configured under another culture gets a different format.
                    colSource.Format = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " "
                        + CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
                    colSource.NullText = Regex.Replace(colSource.Format, "\\w", "-");
                    colSource.Alignment = HAlignment.Right;
                    break;

                case TextType.Decimal:
                case TextType.Double:
                    colSource.Format = "G";
                    colSource.NullText = "-";
                    colSource.Alignment = HAlignment.Right;
                    break;

                case TextType.Boolean:
                    colSource.Format = "Yes;No";
                    colSource.NullText = "-";
                    colSource.Alignment = HAlignment.Left;
                    break;
                }
            colDest.UpdateFromCopy(colSource, bOverwrite);
            }

        /// <summary>Updates the destination from a source column.</summary>
        /// <param name="colDest">The destination column to update.</param>
        /// <param name="colSource">The source column for copying.</param>
        /// <param name="bOverwrite">True to overwrite, false to leave the original settings.</param>
        public static void UpdateFromCopy(this TemplateColumn colDest, TemplateColumn colSource, bool bOverwrite)
            {
            // The non-short-circuit | evaluates both sides; either a Text destination or
            // bOverwrite lets a non-Text source type through. A Text source never replaces the
            // destination type.
            if (colDest.ColumnType == TextType.Text | bOverwrite)
                {
                if (colSource.ColumnType != TextType.Text)
                    colDest.ColumnType = colSource.ColumnType;
                }
            // Each field below follows one rule: it is filled when empty or null, or when
            // bOverwrite is set, but an empty or null source value never clears the destination.
            if (colDest.Format.Length == 0 | bOverwrite)
                {
                if (colSource.Format.Length > 0)
                    colDest.Format = colSource.Format;
                }
            if (colDest.NullText.Length == 0 | bOverwrite)
                {
                if (colSource.NullText.Length > 0)
                    colDest.NullText = colSource.NullText;
                }
            if (colDest.ReadOnly == null | bOverwrite)
                {
                if (colSource.ReadOnly != null)
                    colDest.ReadOnly = colSource.ReadOnly;
                }
            if (colDest.OuputWidth == null | bOverwrite)
                {
                if (colSource.OuputWidth != null)
                    colDest.OuputWidth = colSource.OuputWidth;
                }
            if (colDest.AllowWrap == null | bOverwrite)
                {
                if (colSource.AllowWrap != null)
                    colDest.AllowWrap = colSource.AllowWrap;
                }
            if (colDest.Alignment == null | bOverwrite)
                {
                if (colSource.Alignment != null)
                    colDest.Alignment = colSource.Alignment;
                }
            if (colDest.UseTextEditor == null | bOverwrite)
                {
                if (colSource.UseTextEditor != null)
                    colDest.UseTextEditor = colSource.UseTextEditor;
                }
            }
        }
    }
