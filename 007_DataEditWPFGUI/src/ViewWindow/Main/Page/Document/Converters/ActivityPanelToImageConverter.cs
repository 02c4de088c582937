/*
 * Converts an activity panel type to its small icon for data binding. Each panel type maps to a
 * fixed resource name, which is then looked up as a DrawingImage in the application resources. The
 * conversion works in one direction only.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using DataEdit.WPFGUI.Constant;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.Converters
{
    [ValueConversion(typeof(ActivityPanelType), typeof(ImageSource))]
    public class ActivityPanelToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DrawingImage image = null;
            // The home icon is the default. It is used when the value is null, is not an
            // ActivityPanelType, or is a member the switch does not list, so every input still
            // yields a resource name.
            string imageName = "home-small";
            if (value is ActivityPanelType)
            {
                switch ((ActivityPanelType)value)
                {
                    case ActivityPanelType.QuickFilter:
                        imageName = "filter-execute-small";
                        break;
                    case ActivityPanelType.Filter:
                        imageName = "filter-filled-small";
                        break;
                    case ActivityPanelType.DuplicateRows:
                        imageName = "remove-duplicates-browse-small";
                        break;
                    case ActivityPanelType.Construct:
                        imageName = "material-bricks-filled-small";
                        break;
                    case ActivityPanelType.Search:
                        imageName = "find-small";
                        break;
                    case ActivityPanelType.Replace:
                        imageName = "replace-small";
                        break;
                    case ActivityPanelType.Sort:
                        imageName = "sort-custom_2-small";
                        break;
                    case ActivityPanelType.ColumnTools:
                        imageName = "table-column-tools-small";
                        break;
                    case ActivityPanelType.RowTools:
                        imageName = "cells-row-tools-small";
                        break;
                    case ActivityPanelType.CellTools:
                        imageName = "table-cell-tools-small";
                        break;
                    case ActivityPanelType.Toolbox:
                        imageName = "toolbox-filled-small";
                        break;
                    case ActivityPanelType.DataCleaner:
                        imageName = "cleaner-small";
                        break;
                    case ActivityPanelType.Summary:
                        imageName = "sum-work-small";
                        break;
                    case ActivityPanelType.Graph:
                        imageName = "report-small";
                        break;
                }
            }

            // imageName starts non-empty and every case assigns a non-empty literal, so the lookup
            // always runs.
            if (!string.IsNullOrEmpty(imageName))
                image = Application.Current.FindResource(imageName) as DrawingImage;
            return image;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only the forward direction is supported; any attempt to convert an icon back to a
            // panel type throws.
            throw new System.NotSupportedException();
        }
    }
}
