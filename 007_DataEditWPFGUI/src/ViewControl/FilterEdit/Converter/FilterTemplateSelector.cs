/*
 * Chooses the DataTemplate for each row of the filter editor from the type of the filter the row
 * wraps. A static table maps each filter type to a resource key, and that key is looked up as a
 * resource from the container element.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using DataEdit.Engine.FilterFrame.Filters;
using WelmeLio.Core.MVVM.Mapper;
using DataEdit.WPFGUI.ViewControl.FilterEdit.Model;

namespace DataEdit.WPFGUI.ViewControl.FilterEdit.Converter
{
    public class FilterTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Shared by every instance and filled once by the static constructor. A new filter type
        /// needs an entry here and a matching resource key.
        /// </summary>
        private static readonly TypeToValueMapper<string> s_typeToTemplate;

        static FilterTemplateSelector()
        {
            s_typeToTemplate = new TypeToValueMapper<string>();
            s_typeToTemplate.Add<Filter_Group>("templateFilterGroup");
            s_typeToTemplate.Add<Filter_Text_Compare>("templateFilterText");
            s_typeToTemplate.Add<Filter_Value_Compare>("templateFilterValue");
            s_typeToTemplate.Add<Filter_Column_Compare>("templateFilterCompare");
            s_typeToTemplate.Add<Filter_Value_Length>("templateFilterLength");
            s_typeToTemplate.Add<Filter_Value_Type>("templateFilterType");
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var element = container as FrameworkElement;
            var viewItem = item as FilterViewItem;
            DataTemplate dataTemplate = null;
            if (viewItem != null)
            {
                // The second argument names the group template's key for a filter type that has no
                // entry in the table.
                string templateKey = s_typeToTemplate.Resolve(viewItem.Filter, "templateFilterGroup");
                // FindResource searches the element, its ancestors and the application resources,
                // and throws ResourceNotFoundException when the key is not found.
                dataTemplate = element.FindResource(templateKey) as DataTemplate;
            }

            // Items that are not FilterViewItem get null, which leaves the choice of template to
            // WPF.
            return dataTemplate;
        }
    }
}
