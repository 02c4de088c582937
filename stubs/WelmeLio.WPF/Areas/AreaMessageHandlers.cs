// Replacement for the framework's dialog areas (WelmeLio.ApplicationCore.WPF.Areas): plain WPF dialogs that
// answer the framework's messages. Licence, version and network checks refuse: no licence beyond
// Lite, no update, offline.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Linq;
using Microsoft.Win32;
using WelmeLio.ApplicationCore.Boot.Interfaces;
using WelmeLio.ApplicationCore.WPF.Areas.About.Messages;
using WelmeLio.ApplicationCore.WPF.Areas.CheckLicense.Messages;
using WelmeLio.ApplicationCore.WPF.Areas.CheckNetwork.Messages;
using WelmeLio.ApplicationCore.WPF.Areas.CheckVersion.Messages;
using WelmeLio.ApplicationCore.WPF.Areas.ManageLicense.Messages;
using WelmeLio.ApplicationCore.WPF.Messages;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.MVVM.Mediator;
using WelmeLio.Core.WPFGUI.Areas.Confirmation.Constant;
using WelmeLio.Core.WPFGUI.Areas.Confirmation.Messages;
using WelmeLio.Core.WPFGUI.FontManagment.Model;
using WelmeLio.Core.WPFGUI.Messages;

namespace WelmeLio.ApplicationCore.WPF.Areas
{
    /// <summary>
    /// Registers, on the application mediator, the handlers that show the framework's dialogs:
    /// messages and confirmations (message boxes), open/save file and choose folder (the system
    /// dialogs), choose font (a plain chooser), show file, open folder or link, open with a sibling product, about; and the
    /// licence, version and network checks, which report Lite, no update and offline.
    /// </summary>
    public static class AreaMessageHandlers
    {
        /// <summary>The executables of the sibling products, by product code; they sit beside this program.</summary>
        private static readonly Dictionary<string, string> ProductExecutables = new Dictionary<string, string>
        {
            { "DATA-EDIT", "DataEdit.WPFGUI.exe" },
        };

        public static void Register(MessageMediator mediator)
        {
            var owner = typeof(AreaMessageHandlers);
            mediator.Register<MsgShowMessage>(owner, ShowMessage);
            mediator.Register<MsgActionConfirmSingle>(owner, ConfirmSingle);
            mediator.Register<MsgActionConfirmMultiple>(owner, ConfirmMultiple);
            mediator.Register<MsgShowOpenFile>(owner, ShowOpenFile);
            mediator.Register<MsgShowSaveFile>(owner, ShowSaveFile);
            mediator.Register<MsgShowOpenFolder>(owner, ShowOpenFolder);
            mediator.Register<MsgShowChooseFont>(owner, ChooseFont);
            mediator.Register<MsgShowFile>(owner, (sender, message) => Start("explorer.exe", "/select,\"" + message.FileName + "\""));
            mediator.Register<MsgOpenFolder>(owner, (sender, message) => Start(message.FolderPath, null));
            mediator.Register<MsgOpenLink>(owner, (sender, message) => Start(message.Link, null));
            mediator.Register<MsgOpenWithProduct>(owner, OpenWithProduct);
            mediator.Register<MsgShowAbout>(owner, ShowAbout);
            mediator.Register<MsgShowCheckVersion>(owner, CheckVersion);
            mediator.Register<MsgShowCheckLicense>(owner, CheckLicense);
            mediator.Register<MsgShowManageLicenses>(owner, ManageLicenses);
            mediator.Register<MsgShowCheckNetwork>(owner, CheckNetwork);
        }

        private static bool ShowMessage(object sender, MsgShowMessage message)
        {
            MessageBox.Show(message.Message, message.Name, MessageBoxButton.OK, Image(message.IconType));
            message.Proceed = true;
            return true;
        }

        private static bool ConfirmSingle(object sender, MsgActionConfirmSingle message)
        {
            Answer(message.Message, message.Name, message.ShowCancel, message.IconType, out bool proceed, out bool cancelled);
            message.Proceed = proceed;
            message.Cancelled = cancelled;
            return true;
        }

        private static bool ConfirmMultiple(object sender, MsgActionConfirmMultiple message)
        {
            var text = message.Message + Environment.NewLine + Environment.NewLine
                       + string.Join(Environment.NewLine, (message.Items ?? Enumerable.Empty<string>()).Select(item => "  " + item));
            Answer(text, message.Name, message.ShowCancel, message.IconType, out bool proceed, out bool cancelled);
            message.Proceed = proceed;
            message.Cancelled = cancelled;
            return true;
        }

        private static void Answer(string text, string caption, bool showCancel, MessageIconType icon, out bool proceed, out bool cancelled)
        {
            var result = MessageBox.Show(text, caption, showCancel ? MessageBoxButton.YesNoCancel : MessageBoxButton.YesNo, Image(icon));
            proceed = result == MessageBoxResult.Yes;
            cancelled = result == MessageBoxResult.Cancel;
        }

        private static bool ShowOpenFile(object sender, MsgShowOpenFile message)
        {
            var dialog = new OpenFileDialog
            {
                Title = message.Title,
                Filter = message.Filter,
                InitialDirectory = message.InitialDirectory,
                FileName = message.FileName,
                Multiselect = message.Multiselect
            };
            message.Proceed = dialog.ShowDialog() == true;
            if (message.Proceed)
            {
                message.FileName = dialog.FileName;
                message.FileNames = dialog.FileNames;
            }
            return true;
        }

        private static bool ShowSaveFile(object sender, MsgShowSaveFile message)
        {
            var dialog = new SaveFileDialog
            {
                Title = message.Title,
                Filter = message.Filter,
                InitialDirectory = message.InitialDirectory,
                FileName = message.FileName
            };
            message.Proceed = dialog.ShowDialog() == true;
            if (message.Proceed)
            {
                message.FileName = dialog.FileName;
            }
            return true;
        }

        private static bool ShowOpenFolder(object sender, MsgShowOpenFolder message)
        {
            var dialog = new OpenFolderDialog
            {
                Title = message.Description,
                InitialDirectory = message.SelectedPath
            };
            message.Proceed = dialog.ShowDialog() == true;
            if (message.Proceed)
            {
                message.SelectedPath = dialog.FolderName;
            }
            return true;
        }

        /// <summary>A plain font chooser: the installed families and a size.</summary>
        private static bool ChooseFont(object sender, MsgShowChooseFont message)
        {
            var families = new ComboBox
            {
                ItemsSource = Fonts.SystemFontFamilies.OrderBy(f => f.Source).ToList(),
                DisplayMemberPath = "Source",
                Margin = new Thickness(0, 0, 0, 8)
            };
            families.SelectedItem = families.Items.Cast<FontFamily>()
                .FirstOrDefault(f => string.Equals(f.Source, message.FontInfo?.Family?.Source, StringComparison.OrdinalIgnoreCase));
            var size = new TextBox { Text = (message.FontInfo?.Size ?? 11).ToString(CultureInfo.CurrentCulture), Margin = new Thickness(0, 0, 0, 8) };
            var ok = new Button { Content = "OK", IsDefault = true, MinWidth = 75, Margin = new Thickness(0, 0, 8, 0) };
            var cancel = new Button { Content = "Cancel", IsCancel = true, MinWidth = 75 };
            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);
            var panel = new StackPanel { Margin = new Thickness(12) };
            panel.Children.Add(families);
            panel.Children.Add(size);
            panel.Children.Add(buttons);

            var dialog = new Window
            {
                Title = message.Title,
                Content = panel,
                SizeToContent = SizeToContent.WidthAndHeight,
                MinWidth = 300,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Owner = Application.Current?.MainWindow
            };
            ok.Click += (s, e) => dialog.DialogResult = true;

            message.Proceed = false;
            if (dialog.ShowDialog() == true
                && families.SelectedItem is FontFamily family
                && double.TryParse(size.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out double points) && points > 0)
            {
                message.FontInfo = new FontInfo(family.Source, points);
                message.Proceed = true;
            }
            return true;
        }

        private static bool OpenWithProduct(object sender, MsgOpenWithProduct message)
        {
            if (!ProductExecutables.TryGetValue(message.ProductCode ?? string.Empty, out string executable))
            {
                return false;
            }
            var path = Path.Combine(AppContext.BaseDirectory, executable);
            return Start(path, "\"" + message.FileName + "\"");
        }

        private static bool ShowAbout(object sender, MsgShowAbout message)
        {
            var product = ApplicationInstance.Current.Services.TryLocate<IAppProductService>();
            var environment = ApplicationInstance.Current.Services.TryLocate<IAppEnvironmentService>();
            MessageBox.Show(AboutPlainText(product?.GetAboutText(), environment), "About " + (environment?.ProductName ?? string.Empty),
                MessageBoxButton.OK, MessageBoxImage.Information);
            return true;
        }

        /// <summary>
        /// The about text (inline markup with &lt;%Name%&gt; tokens) as plain text: the product's name and
        /// company fill their tokens, the links (no online service here) are empty, and the markup is reduced to
        /// its text, a LineBreak to a new line.
        /// </summary>
        private static string AboutPlainText(string aboutText, IAppEnvironmentService environment)
        {
            string markup = Regex.Replace(aboutText ?? string.Empty, "<%(\\w+)%>", match => SecurityElement.Escape(
                match.Groups[1].Value == "ProductName" ? environment?.ProductName
                : match.Groups[1].Value == "CompanyName" ? environment?.GetCompanyPathName() : null) ?? string.Empty);
            return string.Concat(XElement.Parse("<Root>" + markup + "</Root>").DescendantNodes().Select(node =>
                node is XText text ? text.Value : node is XElement { Name.LocalName: "LineBreak" } ? Environment.NewLine : string.Empty));
        }

        /// <summary>There is no update service: no newer version is ever found.</summary>
        private static bool CheckVersion(object sender, MsgShowCheckVersion message)
        {
            message.Success = false;
            MessageBox.Show("No update is available.", "Check for Updates", MessageBoxButton.OK, MessageBoxImage.Information);
            return true;
        }

        /// <summary>There is no licence service: the program runs in Lite mode.</summary>
        private static bool CheckLicense(object sender, MsgShowCheckLicense message)
        {
            if (message.Interactive)
            {
                MessageBox.Show("No licence was found: the program runs in Lite mode.", "Licence", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            return true;
        }

        private static bool ManageLicenses(object sender, MsgShowManageLicenses message)
        {
            MessageBox.Show("No licences are held on this computer.", "Licences", MessageBoxButton.OK, MessageBoxImage.Information);
            return true;
        }

        /// <summary>The online services are not reachable from here: always offline.</summary>
        private static bool CheckNetwork(object sender, MsgShowCheckNetwork message)
        {
            if (message.Interactive)
            {
                MessageBox.Show("The online services are offline.", "Network", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            return true;
        }

        private static bool Start(string fileName, string arguments)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return false;
            }

            var start = new ProcessStartInfo(fileName) { UseShellExecute = true };
            if (arguments != null)
            {
                start.Arguments = arguments;
            }
            Process.Start(start);
            return true;
        }

        private static MessageBoxImage Image(MessageIconType icon)
        {
            switch (icon)
            {
                case MessageIconType.Warning:
                    return MessageBoxImage.Warning;
                case MessageIconType.Error:
                    return MessageBoxImage.Error;
                default:
                    return MessageBoxImage.Information;
            }
        }
    }
}
