using System;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using DataEdit.Engine.SummaryFrame.Constant;
using DataEdit.Engine.SummaryFrame.Model;

namespace DataEdit.Engine.SummaryFrame.Helper
{
    public static class GraphHelper
    {
        public static double GetSummaryValue(this GraphRecord graphRecord, SummaryCalculation summaryCalculation)
        {
            switch (summaryCalculation)
            {
                case SummaryCalculation.Minimum:
                    return graphRecord.Minimum.ToDouble();

                case SummaryCalculation.Maximum:
                    return graphRecord.Maximum.ToDouble();

                case SummaryCalculation.Sum:
                    return graphRecord.Total.ToDouble();

                case SummaryCalculation.Average:
                    return graphRecord.Average.ToDouble();

                case SummaryCalculation.Count:
                default:
                    return graphRecord.Count;
            }
        }

        /// <summary>
        /// Picks the label pattern from the column type and the date band. For example, a DateTime
        /// column banded by Month gives {0:yyyy-MM}, so a value rounded to the first of a month
        /// prints as its year and month only.
        /// </summary>
        public static string MakeDataFormat(TextType stSummarise, BandDateTime bandGroupDate)
        {
            string result;

            switch (stSummarise)
            {
                case TextType.Date:
                    switch (bandGroupDate)
                    {
                        case BandDateTime.Hour:
                        case BandDateTime.Minute:
                        case BandDateTime.Second:
                            result = "{0}";
                            break;

                        case BandDateTime.Month:
                            result = "{0:yyyy-MM}";
                            break;

                        // Quarters share the month pattern because RoundQuarter returns the
                        // quarter's first month, so a May value is labelled with April of the same
                        // year.
                        case BandDateTime.Quarter:
                            result = "{0:yyyy-MM}";
                            break;

                        case BandDateTime.Year:
                            result = "{0:yyyy}";
                            break;

                        case BandDateTime.Day:
                        case BandDateTime.NotSet:
                        default:
                            result = "{0:yyyy-MM-dd}";
                            break;
                    }
                    break;

                case TextType.Time:
                    switch (bandGroupDate)
                    {
                        case BandDateTime.Hour:
                            result = "{0:HH}";
                            break;

                        case BandDateTime.Minute:
                            result = "{0:HH:mm}";
                            break;

                        // Day and longer bands have no time pattern here, so a Time value prints
                        // with its default formatting.
                        case BandDateTime.Day:
                        case BandDateTime.Month:
                        case BandDateTime.Quarter:
                        case BandDateTime.Year:
                            result = "{0}";
                            break;

                        case BandDateTime.NotSet:
                        case BandDateTime.Second:
                        default:
                            result = "{0:HH:mm:ss}";
                            break;
                    }
                    break;

                case TextType.DateTime:
                    switch (bandGroupDate)
                    {
                        case BandDateTime.Hour:
                            result = "{0:yyyy-MM-dd HH}";
                            break;

                        case BandDateTime.Minute:
                            result = "{0:yyyy-MM-dd HH:mm}";
                            break;

                        case BandDateTime.Day:
                            result = "{0:yyyy-MM-dd}";
                            break;

                        case BandDateTime.Month:
                            result = "{0:yyyy-MM}";
                            break;

                        case BandDateTime.Quarter:
                            result = "{0:yyyy-MM}";
                            break;

                        case BandDateTime.Year:
                            result = "{0:yyyy}";
                            break;

                        case BandDateTime.NotSet:
                        case BandDateTime.Second:
                        default:
                            result = "{0:yyyy-MM-dd HH:mm:ss}";
                            break;
                    }
                    break;

                // Shows at most three decimals and drops trailing zeros, so 2.5 prints as 2.5 and
                // 1.23456 as 1.235.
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

        #region "Conversions"

        /// <summary>
        /// Switches on the runtime type code, so any boxed numeric type converts without a Convert
        /// call. Null gives 0.
        /// </summary>
        public static double ToDouble(this object objConvert)
        {
            if (objConvert == null)
            {
                return 0;
            }

            switch (Type.GetTypeCode(objConvert.GetType()))
            {
                case TypeCode.Decimal:
                    return Decimal.ToDouble((decimal) objConvert);

                case TypeCode.Single:
                    return (double) (float) objConvert;

                case TypeCode.Double:
                    return (double) objConvert;

                case TypeCode.Byte:
                    return (double) (byte) objConvert;

                case TypeCode.Int16:
                    return (double) (short) objConvert;

                case TypeCode.Int32:
                    return (double) (int) objConvert;

                case TypeCode.Int64:
                    return (double) (long) objConvert;

                case TypeCode.SByte:
                    return (double) (sbyte) objConvert;

                case TypeCode.UInt16:
                    return (double) (ushort) objConvert;


                case TypeCode.UInt32:
                    return (double) (uint) objConvert;

                case TypeCode.UInt64:
                    return (double) (ulong) objConvert;

                // A DateTime becomes its OLE Automation date, a day count with the time of day as
                // a fraction, so dates can be plotted and compared as plain numbers.
                case TypeCode.DateTime:
                    return ((DateTime) objConvert).ToOADate();
                    
                case TypeCode.Boolean:
                    return (bool) objConvert ? 1 : 0;

                // Strings are not parsed: a numeric-looking string still yields 0, as does any
                // value whose type code is Object or DBNull.
                case TypeCode.Empty:
                case TypeCode.String:
                default:
                    // Can't convert to type double
                    return 0;
            }
        }

        #endregion

        #region "Calculations"

        /// <summary>
        /// Places a value into the band it belongs to.
        /// </summary>
        /// <returns>
        /// The start value of the band.
        /// </returns>
        public static object Band(Type typeSystem, object objBand, BandDateTime bandGroupDate, decimal bandGroupNumeric)
        {
            // The branch follows typeSystem, the column's type, not objBand's runtime type;
            // bandGroupNumeric is the band width for numbers and bandGroupDate the period for
            // dates. A zero band width makes the decimal, signed and unsigned branches throw
            // DivideByZeroException, while the double branch gives NaN.
            switch (Type.GetTypeCode(typeSystem))
            {
                case TypeCode.Decimal:
                    // Example: 17.5 with a band of 5 gives Math.Floor(3.5) * 5 = 15, and -2 gives
                    // -5. objBand must be a boxed decimal here or the unboxing cast throws.
                    return Math.Floor((decimal) objBand/bandGroupNumeric)*bandGroupNumeric;

                case TypeCode.Single:
                case TypeCode.Double:
                    return Math.Floor(objBand.ToDouble()/(double) bandGroupNumeric)*(double) bandGroupNumeric;

                case TypeCode.Byte:
                case TypeCode.SByte:
                case TypeCode.Int16:
                case TypeCode.Int32:
                case TypeCode.Int64:
                    // Flooring sends negative values down to the lower band, as for decimals. For
                    // example, -7 with a band size of 5 gives -10, and 7 gives 5.
                    return (long) Math.Floor((decimal) Convert.ToInt64(objBand)/(long) bandGroupNumeric)*(long) bandGroupNumeric;

                case TypeCode.UInt16:
                case TypeCode.UInt32:
                case TypeCode.UInt64:
                    // Unsigned values can't be negative, so plain integer division already floors:
                    // 17 / 5 = 3, times 5 gives 15, returned as a ulong.
                    return (Convert.ToUInt64(objBand)/(ulong) bandGroupNumeric)*(ulong) bandGroupNumeric;

                // objBand must be a boxed DateTime; each branch returns the start of the period
                // that contains it.
                case TypeCode.DateTime:
                    switch (bandGroupDate)
                    {
                        case BandDateTime.Hour:
                            // Example: 10:47:30 banded by hour loses the ticks for 47 minutes 30
                            // seconds and becomes 10:00:00 on the same day.
                            return RoundPeriod((DateTime) objBand, TimeSpan.TicksPerHour);

                        case BandDateTime.Minute:
                            return RoundPeriod((DateTime) objBand, TimeSpan.TicksPerMinute);

                        case BandDateTime.Second:
                            return RoundPeriod((DateTime) objBand, TimeSpan.TicksPerSecond);

                        case BandDateTime.Month:
                            return RoundMonth((DateTime)objBand);

                        case BandDateTime.Quarter:
                            return RoundQuarter((DateTime)objBand);

                        case BandDateTime.Year:
                            return RoundYear((DateTime) objBand);

                        case BandDateTime.Day:
                        case BandDateTime.NotSet:
                        default:
                            return RoundPeriod((DateTime) objBand, TimeSpan.TicksPerDay);
                    }
                
                // Strings and other types come back unchanged, so each distinct value forms its
                // own band.
                case TypeCode.Empty:
                case TypeCode.String:
                default:
                    return objBand;
            }
        }

        /// <summary>
        /// Drops the remainder of ticks counted from DateTime.MinValue; since seconds, minutes and
        /// hours divide a day evenly, the result lands exactly on the period boundary. The input's
        /// Kind is kept.
        /// </summary>
        public static DateTime RoundPeriod(this DateTime date, long ticks)
        {
            return new DateTime(date.Ticks - date.Ticks%ticks, date.Kind);
        }

        /// <summary>
        /// Month, quarter and year starts are rebuilt from the calendar fields and marked Utc
        /// whatever the input's Kind, unlike RoundPeriod; the fields are copied as they are, not
        /// converted.
        /// </summary>
        public static DateTime RoundMonth(this DateTime date)
        {
            return new DateTime(date.Year, date.Month, 1, 0, 0, 0, DateTimeKind.Utc);
        }

        public static DateTime RoundQuarter(this DateTime date)
        {
            // (Month + 2) / 3 gives the quarter number from 1 to 4, and (quarter - 1) * 3 + 1 gives the
            // quarter's first month. For example, May gives 1 * 3 + 1 = 4, which is April.
            var roundQuart = (date.Month + 2)/3;

            return new DateTime(date.Year, (roundQuart - 1)*3 + 1, 1, 0, 0, 0, DateTimeKind.Utc);
        }

        /// <summary>
        /// Gives midnight on 1 January of the value's year.
        /// </summary>
        public static DateTime RoundYear(this DateTime date)
        {
            return new DateTime(date.Year, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        }

        #endregion
    }
}
