/*
 * Turns a BoundCollection<IDocumentView> into menu Controls in the same shape as the other dynamic
 * menu converters: an optional leading "new" entry, a separator when views exist, then one entry
 * per view. Each view entry takes its header from the view's DocumentView.DisplayName and its icon
 * from the view type, and it carries the view as both DataContext and command parameter. Other
 * input gives null.
 */
using DataEdit.Engine.Actions.Constant;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Converters;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using WelmeLio.Core.MVVM.ViewModel;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace DataEdit.WPFGUI.ViewWindow.Main.Converters
{
    public class DynamicMenuViewListConverter : IValueConverter
    {
        /// <summary>
        /// When empty or null, the leading entry and the separator are both skipped.
        /// </summary>
        public string NewName { get; set; }
        public object NewIcon { get; set; }
        /// <summary>
        /// When null, the entries are created without a command.
        /// </summary>
        public ICommand ItemCommand { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            BoundCollection<IDocumentView> source = value as BoundCollection<IDocumentView>;
            if (source is null)
            {
                return null;
            }

            List<System.Windows.Controls.Control> menuItems = new List<System.Windows.Controls.Control>();

            MenuItem menuItem;

            if (!string.IsNullOrEmpty(this.NewName))
            {
                menuItem = new MenuItem
                {
                    Header = this.NewName,
                    Icon = this.NewIcon
                };

                if (this.ItemCommand is not null)
                {
                    menuItem.Command = this.ItemCommand;
                    // A null parameter marks the "new" entry so the shared command can tell it
                    // apart from a view entry.
                    menuItem.CommandParameter = null;
                }

                menuItems.Add(menuItem);

                // With NewName set and no views, the result is the "new" entry alone.
                if (source.Count > 0)
                {
                    menuItems.Add(new Separator());
                }
            }

            foreach (IDocumentView item in source)
            {
                menuItem = new MenuItem
                {
                    Header = item.DocumentView.DisplayName,
                    Icon = DataViewTypeToImageConverter.GetDataViewTypeImage(item.ViewType),
                    DataContext = item
                };

                if (this.ItemCommand is not null)
                {
                    menuItem.Command = this.ItemCommand;
                    // The view itself is passed so the command acts on the chosen view.
                    menuItem.CommandParameter = item;
                }

                menuItems.Add(menuItem);
            }

            return menuItems;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The conversion is one way only.
            throw new NotImplementedException();
        }
    }
}
