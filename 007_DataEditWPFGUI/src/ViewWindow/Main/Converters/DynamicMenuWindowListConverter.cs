/*
 * Turns a BoundCollection<IPageContainer> into menu Controls: an optional leading "new" entry, a
 * separator when containers exist, then one entry per container titled by its InstanceTitle.
 * Unlike the sibling converters, the binding's ConverterParameter, when given, replaces each
 * container as the command parameter. Input of any other type gives null.
 */
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using WelmeLio.Core.MVVM.ViewModel;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace DataEdit.WPFGUI.ViewWindow.Main.Converters
{
    public class DynamicMenuWindowListConverter : IValueConverter
    {
        /// <summary>
        /// When empty or null, no leading entry and no separator are built.
        /// </summary>
        public string NewName { get; set; }
        public object NewIcon { get; set; }
        /// <summary>
        /// When null, the entries are created without a command.
        /// </summary>
        public ICommand ItemCommand { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            BoundCollection<IPageContainer> source = value as BoundCollection<IPageContainer>;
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
                    // A null parameter marks the "new" entry for the shared command.
                    menuItem.CommandParameter = null;
                }

                menuItems.Add(menuItem);

                if (source.Count > 0)
                {
                    menuItems.Add(new Separator());
                }
            }

            foreach (IPageContainer item in source)
            {
                menuItem = new MenuItem
                {
                    Header = item.InstanceTitle,
                    DataContext = item
                };

                if (this.ItemCommand is not null)
                {
                    menuItem.Command = this.ItemCommand;
                    // When a ConverterParameter is given, every container entry passes that same
                    // value; only without it does each entry pass its own container.
                    menuItem.CommandParameter = parameter ?? item;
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
