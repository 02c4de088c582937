/*
 * A one-way WPF value converter that turns an integer nesting depth into a left-only margin, so
 * deeper items are indented further.
 */
using System;
using System.Windows;
using System.Windows.Data;


namespace DataEdit.WPFGUI.ViewControl.FilterEdit.Converter
{
    [ValueConversion(typeof(int), typeof(Thickness))]
    public class DepthToThicknessConverter : IValueConverter
    {
        private static readonly int STEP_SIZE = 10;

        #region IValueConverter Members
        public object Convert(object value, Type targetType, object parameter,
                System.Globalization.CultureInfo culture)
        {
            if (value is int)
            {
                // Example: a depth of 3 gives a left margin of 30 and zero top, right and bottom.
                return new Thickness((int)value * STEP_SIZE, 0, 0, 0);
            }
            else
            {
                // A null or non-int value gives a zero Thickness.
                return new Thickness();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // Only one-way bindings can use this converter.
            throw new NotSupportedException();
        }
        #endregion
    }
}
