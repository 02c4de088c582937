/*
 * Chooses an image for an operation definition by its runtime type. A static map from four
 * operation types to resource keys is built once, and Convert resolves the key for the given
 * operation, then fetches that resource from the application. ConvertBack is not supported.
 */
using System;
using DataTools.Engine.Operation.Definition;
using DataTools.Engine.Operation.Definition.Shared;
using WelmeLio.Core.MVVM.Mapper;
using System.Windows.Media;

namespace DataTools.WPFGUI.WindowView.Main.Converter
{
    [System.Windows.Data.ValueConversion(typeof(OperationDefinition_Base), typeof(string))]
    public class OperationToImageConverter : System.Windows.Data.IValueConverter
    {
        #region Constructors

        static OperationToImageConverter()
        {
            // Built in the static constructor, so every converter instance shares one map. Giving
            // another operation type its own icon takes one more Add line.
            s_typeToImage = new TypeToValueMapper<string>();

            s_typeToImage.Add<OperationDefinition_DeduplicateRow>("table-row-delete-small");
            s_typeToImage.Add<OperationDefinition_MergeColumn>("table-column-merge-small");
            s_typeToImage.Add<OperationDefinition_MergeRow>("tables-sum-small");
            s_typeToImage.Add<OperationDefinition_SplitRow>("table-column-split-small");
        }

        #endregion
        #region Converter

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Create an image from the resource
            OperationDefinition_Base operation = value as OperationDefinition_Base;

            // A value that is not an OperationDefinition_Base reaches Resolve as null, with
            // "home-small" passed as the second argument. FindResource throws if the resolved key
            // is missing, and the cast throws if the resource is not an ImageSource.
            return (ImageSource)System.Windows.Application.Current.FindResource(s_typeToImage.Resolve(operation, "home-small"));
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
        #region Member Variables

        private static readonly TypeToValueMapper<string> s_typeToImage;

        #endregion
    }
}
