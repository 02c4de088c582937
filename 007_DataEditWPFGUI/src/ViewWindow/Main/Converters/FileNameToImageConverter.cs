/*
 * Picks a DrawingImage application resource for a file name. GetImageName yields a resource key:
 * the home icon for the "#HOME" marker, a special icon for extensions listed in the table, and the
 * generic spreadsheet icon otherwise. Convert then looks that key up with FindResource, which
 * throws when the key is missing.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace DataEdit.WPFGUI.ViewWindow.Main.Converters
{
    [ValueConversion(typeof(string), typeof(ImageSource))]
    public class FileNameToImageConverter : IValueConverter
    {
        /// <summary>
        /// Keys are compared ignoring case, so "DATA.GZIP" matches ".gzip".
        /// </summary>
        private static readonly Dictionary<string, string> _imageNames = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase)
        {
            { ".gz", "document-type-spreadsheet_2-small" },
            { ".gzip", "document-type-spreadsheet_2-small" },
        };

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string imageName = GetImageName(value as string);
            return Application.Current.FindResource(imageName) as DrawingImage;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public static string GetImageName(string fileName)
        {
            // This default covers null, empty and unlisted names alike.
            string imageName = "document-type-spreadsheet-small";

            if (!string.IsNullOrEmpty(fileName))
            {
                // This exact, case-sensitive marker selects the home icon instead of any extension
                // lookup.
                if (fileName == "#HOME")
                {
                    imageName = "home-small";
                }
                else
                {
                    // Find special file types
                    string ext = System.IO.Path.GetExtension(fileName);
                    if (_imageNames.TryGetValue(ext, out string name))
                    {
                        imageName = name;
                    }
                }
            }

            return imageName;
        }
    }
}
