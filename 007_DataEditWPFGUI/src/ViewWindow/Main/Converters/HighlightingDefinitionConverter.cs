/*
 * Turns a highlighting name into an AvalonEdit IHighlightingDefinition and inverts its colors when
 * dark mode is on. The dark-mode flag is read once, when the converter is constructed, from the
 * located IAppVisualService. ConvertBack turns a definition back into its name.
 */
using DataApp.Shared.WPFGUI.Services;
using ICSharpCode.AvalonEdit.Highlighting;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.WPFGUI.TextEditor.CodeEditor.Helper;
using System;
using System.Globalization;
using System.Windows.Data;

namespace DataEdit.WPFGUI.ViewWindow.Main.Converters
{
    [ValueConversion(typeof(string), typeof(IHighlightingDefinition))]
    public class HighlightingDefinitionConverter : IValueConverter
    {
        /// <summary>
        /// Stays false unless the located service is a DataEditAppVisualService. A later theme
        /// change does not reach an existing instance.
        /// </summary>
        private readonly bool _darkMode;
        /// <summary>
        /// One static type converter is shared by every instance.
        /// </summary>
        private static readonly HighlightingDefinitionTypeConverter Converter = new HighlightingDefinitionTypeConverter();

        public HighlightingDefinitionConverter()
        {
            if (ApplicationInstance.Current.Services.Locate<IAppVisualService>() is DataEditAppVisualService service)
            {
                _darkMode = service.DarkMode;
            }
        }

        public bool DarkMode => _darkMode;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string input = value as string;
            // A null, empty or non-string value gives null before any lookup runs.
            if (string.IsNullOrEmpty(input))
            {
                return null;
            }

            IHighlightingDefinition highlight = Converter.ConvertFrom(input) as IHighlightingDefinition;

            if (_darkMode)
            {
                highlight = ThemeHelper.InvertHighlightColors(highlight);
            }

            return highlight;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Converter.ConvertToString(value);
        }
    }
}
