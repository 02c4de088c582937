/*
 * Helpers for turning table cells into summary inputs. GetValue reads one cell and parses it to
 * the summarised type under a given culture, returning null when the text won't parse, and the
 * GetRowKey overloads wrap a column's identity or a row's cell values in a RowKey. Add and Divide
 * do arithmetic on boxed values in a widened type chosen from the column's type. MakeDataFormat
 * gives the plain display pattern for each type, with no date banding.
 */
using System;
using System.Globalization;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using DataEdit.Engine.SummaryFrame.Model;

namespace DataEdit.Engine.SummaryFrame.Helper
{
    public static class SummaryHelper
    {
        public static string MakeDataFormat(TextType stSummarise)
        {
            string result;

            switch (stSummarise)
            {
                case TextType.Date:
                    result = "{0:yyyy-MM-dd}";
                    break;

                case TextType.Time:
                    result = "{0:HH:mm:ss}";
                    break;

                case TextType.DateTime:
                    result = "{0:yyyy-MM-dd HH:mm:ss}";
                    break;

                case TextType.Double:
                    result = "{0:0.###}";
                    break;

                case TextType.Integer:
                case TextType.Text:
                case TextType.NotSet:
                default:
                    result = "{0}";
                    break;
            }
            return result;
        }

        /// <summary>
        /// A null result stands for any cell whose text TryParseValue rejects for stSummarise;
        /// ciCalcRegion decides details such as the decimal separator.
        /// </summary>
        public static object GetValue(WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views.View viewSource, Column colSource, int rowSource, TextType stSummarise, CultureInfo ciCalcRegion)
        {
            // Get the source cell values
            var txtSourceValue = viewSource.GetValue(rowSource, colSource);

            if (ColumnExtensions.TryParseValue(stSummarise, ciCalcRegion, txtSourceValue, out object objTryde))
            {
                // if parsed return the value
                return objTryde;
            }

            // Value cannot be parsed
            return null;
        }

        /// <summary>
        /// Keys a column by its ordinal first and then its name, so two columns that share a name
        /// at different positions get different keys.
        /// </summary>
        public static RowKey GetRowKey(Column colSource)
        {
            var valueKeys = new IComparable[2];
                
            valueKeys[0] = colSource.Ordinal;
            valueKeys[1] = colSource.Name;

            return new RowKey(valueKeys);
        }

        /// <summary>
        /// Builds one key element per listed column, in the order given, from the row's raw cell
        /// values; rows whose values compare equal in every listed column give equal keys.
        /// </summary>
        public static RowKey GetRowKey(WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views.View viewSource, Column[] colSource, int rowSource)
        {
            var valueKeys = new IComparable[colSource.Length];
            for (int index = 0; index < colSource.Length; index++)
            {
                valueKeys[index] = viewSource.GetValue(rowSource, colSource[index]);
            }

            return new RowKey(valueKeys);
        }

        /// <summary>
        /// Only objRight is converted: objLeft is unboxed directly, so it must already be a boxed
        /// decimal, double, long or ulong matching the branch. For an Int32 column a left value of
        /// boxed int throws InvalidCastException, while a right value of int is widened by
        /// Convert.ChangeType. Unsupported types give null.
        /// </summary>
        public static object Add(Type typeSystem, object objLeft, object objRight)
        {
            // Addition the numeric value and the count value
            switch (Type.GetTypeCode(typeSystem))
            {
                case TypeCode.Decimal:
                    return (decimal) objLeft + (decimal) Convert.ChangeType(objRight, typeof (decimal));

                case TypeCode.Single:
                case TypeCode.Double:
                    return (double) objLeft + (double) Convert.ChangeType(objRight, typeof (double));

                case TypeCode.Byte:
                case TypeCode.SByte:
                case TypeCode.Int16:
                case TypeCode.Int32:
                case TypeCode.Int64:
                    return (long) objLeft + (long) Convert.ChangeType(objRight, typeof (long));

                case TypeCode.UInt16:
                case TypeCode.UInt32:
                case TypeCode.UInt64:
                    return (ulong) objLeft + (ulong) Convert.ChangeType(objRight, typeof (ulong));

                case TypeCode.Empty:
                case TypeCode.String:
                default:
                    return null;
            }
        }

        /// <summary>
        /// Both operands go through Convert.ChangeType, so either can be any convertible type.
        /// Integer branches truncate, so 7 / 2 = 3; a zero divisor throws DivideByZeroException for
        /// decimal and integer types and gives infinity or NaN for doubles.
        /// </summary>
        public static object Divide(Type typeSystem, object objLeft, object objRight)
        {
            // Divide the left value by the right value
            switch (Type.GetTypeCode(typeSystem))
            {
                case TypeCode.Decimal:
                    return (decimal)Convert.ChangeType(objLeft, typeof(decimal)) / (decimal) Convert.ChangeType(objRight, typeof(decimal));

                case TypeCode.Single:
                case TypeCode.Double:
                    return (double)Convert.ChangeType(objLeft, typeof(double)) / (double) Convert.ChangeType(objRight, typeof(double));

                case TypeCode.Byte:
                case TypeCode.SByte:
                case TypeCode.Int16:
                case TypeCode.Int32:
                case TypeCode.Int64:
                    return (long)Convert.ChangeType(objLeft, typeof(long)) / (long) Convert.ChangeType(objRight, typeof(long));

                case TypeCode.UInt16:
                case TypeCode.UInt32:
                case TypeCode.UInt64:
                    return (ulong)Convert.ChangeType(objLeft, typeof(ulong)) / (ulong)Convert.ChangeType(objRight, typeof(ulong));

                case TypeCode.Empty:
                case TypeCode.String:
                default:
                    return null;
            }
        }
    }
}
