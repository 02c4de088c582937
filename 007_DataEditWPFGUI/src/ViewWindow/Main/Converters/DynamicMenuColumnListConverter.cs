/*
 * Turns a ColumnItemCollection into the Controls of a menu: an optional leading "new" entry, then
 * a separator when columns exist, then one entry per column that carries the column as its
 * DataContext and command parameter. Any other input gives null, and the conversion runs one way
 * only.
 */
using DataEdit.WPFGUI.Model;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace DataEdit.WPFGUI.ViewWindow.Main.Converters
{
    public class DynamicMenuColumnListConverter : IValueConverter
    {
        /// <summary>
        /// When empty or null, no leading entry and no separator are produced.
        /// </summary>
        public string NewName { get; set; }
        public object NewIcon { get; set; }
        /// <summary>
        /// When null, every entry is created without a command.
        /// </summary>
        public ICommand ItemCommand { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ColumnItemCollection source = value as ColumnItemCollection;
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
                    // A null parameter lets the shared command tell the "new" entry apart from a
                    // column entry.
                    menuItem.CommandParameter = null;
                }

                menuItems.Add(menuItem);

                // For example, NewName set with zero columns yields a single entry and no dangling
                // separator.
                if (source.Count > 0)
                {
                    menuItems.Add(new Separator());
                }
            }

            foreach (ColumnItem item in source)
            {
                menuItem = new MenuItem
                {
                    Header = item.DisplayName,
                    DataContext = item
                };

                if (this.ItemCommand is not null)
                {
                    menuItem.Command = this.ItemCommand;
                    // The column itself is passed, so the command knows which column was picked.
                    menuItem.CommandParameter = item;
                }

                menuItems.Add(menuItem);
            }

            return menuItems;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Menus are produced one way only.
            throw new NotImplementedException();
        }
    }
}
