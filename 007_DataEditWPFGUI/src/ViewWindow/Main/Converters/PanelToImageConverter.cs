/*
 * Picks the tab icon for a page model shown in the main window. A document page gets an icon
 * chosen from its file name by FileNameToImageConverter. Any other page is looked up by its
 * runtime type in a static type-to-name table, falling back to the home icon, and the resulting
 * name is resolved as a DrawingImage from the application resources.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document;
using WelmeLio.Core.MVVM.Mapper;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Start;

namespace DataEdit.WPFGUI.ViewWindow.Main.Converters
{
    [ValueConversion(typeof(IPage), typeof(ImageSource))]
    public class PanelToImageConverter : IValueConverter
    {
        private static readonly TypeToValueMapper<string> s_typeToImage;

        static PanelToImageConverter()
        {
            s_typeToImage = new TypeToValueMapper<string>();
            s_typeToImage.Add<PageStartModel>("home-small");
            s_typeToImage.Add<PageDocumentModel>("document-type-spreadsheet-small");
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string imageName;
            if (value is PageDocumentModel pdm)
            {
                imageName = FileNameToImageConverter.GetImageName(pdm.FileName);
            }
            else
            {
                // A value that is not an IPage is passed to Resolve as null.
                imageName = s_typeToImage.Resolve(value as IPage, "home-small");
            }

            // FindResource throws when the name is not a resource key; a found resource of another
            // type yields null.
            return Application.Current.FindResource(imageName) as DrawingImage;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }
}
