/*
 * Builds the copy menu from a BoundCollection<DataProfile>. It always starts with four fixed
 * entries bound to the GridViewCommands HTML and Markdown copy commands. When profiles exist, a
 * separator and one DirectCommands.CopyOther entry per profile follow, each with the profile as
 * its command parameter. For example, two profiles give 4 + 1 + 2 = 7 controls. Input of any other
 * type gives null, so even the fixed entries are left out.
 */
using DataApp.Shared.Engine.FormatList;
using DataEdit.WPFGUI.Commands;
using WelmeLio.Core.MVVM.ViewModel;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace DataEdit.WPFGUI.ViewWindow.Main.Converters
{
    public class DynamicMenuCopyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            BoundCollection<DataProfile> dataProfiles = value as BoundCollection<DataProfile>;
            if (dataProfiles is null)
            {
                return null;
            }

            List<System.Windows.Controls.Control> menuItems = new List<System.Windows.Controls.Control>();

            MenuItem menuItem;

            // The fixed entries have no CommandParameter; each one relies on its own command
            // alone.
            menuItem = new MenuItem
            {
                Header = "Selection as HTML",
                Command = GridViewCommands.CopyHTML
            };
            menuItems.Add(menuItem);

            menuItem = new MenuItem
            {
                Header = "Selection as Markdown",
                Command = GridViewCommands.CopyMarkdown
            };
            menuItems.Add(menuItem);

            menuItem = new MenuItem
            {
                Header = "Document as HTML",
                Command = GridViewCommands.CopyHTMLAll
            };
            menuItems.Add(menuItem);

            menuItem = new MenuItem
            {
                Header = "Document as Markdown",
                Command = GridViewCommands.CopyMarkdownAll
            };
            menuItems.Add(menuItem);

            // The separator appears only when at least one profile entry follows it.
            if (dataProfiles.Count > 0)
            {
                menuItems.Add(new Separator());
            }

            foreach (DataProfile item in dataProfiles)
            {
                // Each profile's clipboard display name is the label, and the profile is the
                // parameter, so one command serves every profile.
                menuItem = new MenuItem
                {
                    Header = item.DisplayNameClipboard,
                    Command = DirectCommands.CopyOther,
                    CommandParameter = item
                };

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
