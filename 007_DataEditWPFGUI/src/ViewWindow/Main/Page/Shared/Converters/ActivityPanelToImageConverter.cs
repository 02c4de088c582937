/*
 * One-way WPF binding converter that turns an activity panel kind into a DrawingImage from
 * application resources. It picks a resource key with a switch, then looks that key up through
 * Application.Current.FindResource. Any input that is not an ActivityPanelType, or is a panel kind
 * missing from the switch, gets the home icon.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

using DataEdit.WPFGUI.Constant;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Converters
{
    [ValueConversion(typeof(ActivityPanelType), typeof(ImageSource))]
    public class ActivityPanelToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DrawingImage? drawingImage = null;
            // This is the fallback key: a null value, a non-enum value, or an unlisted
            // ActivityPanelType all end up with "home-small".
            string val = "home-small";

            if (value is ActivityPanelType panelType)
            {
                // Example: ActivityPanelType.Sort selects "sort-custom_2-small", and
                // ActivityPanelType.Graph selects "report-small".
                switch (panelType)
                {
                    case ActivityPanelType.QuickFilter: val = "filter-execute-small"; break;
                    case ActivityPanelType.Filter: val = "filter-filled-small"; break;
                    case ActivityPanelType.DuplicateRows: val = "remove-duplicates-browse-small"; break;
                    case ActivityPanelType.Construct: val = "material-bricks-filled-small"; break;
                    case ActivityPanelType.Search: val = "find-small"; break;
                    case ActivityPanelType.Replace: val = "replace-small"; break;
                    case ActivityPanelType.Sort: val = "sort-custom_2-small"; break;
                    case ActivityPanelType.ColumnTools: val = "table-column-tools-small"; break;
                    case ActivityPanelType.RowTools: val = "cells-row-tools-small"; break;
                    case ActivityPanelType.CellTools: val = "table-cell-tools-small"; break;
                    case ActivityPanelType.Toolbox: val = "toolbox-filled-small"; break;
                    case ActivityPanelType.DataCleaner: val = "cleaner-small"; break;
                    case ActivityPanelType.Summary: val = "sum-work-small"; break;
                    case ActivityPanelType.Graph: val = "report-small"; break;
                }
            }

            if (!string.IsNullOrEmpty(val))
            {
                // FindResource throws if the key is not found. If a resource is found but is not a
                // DrawingImage, the `as` cast returns null, and null is passed to the binding.
                drawingImage = Application.Current.FindResource(val) as DrawingImage;
            }
            return drawingImage;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The converter only works one way, so a TwoWay binding that writes back throws here.
            throw new NotSupportedException();
        }
    }
}
