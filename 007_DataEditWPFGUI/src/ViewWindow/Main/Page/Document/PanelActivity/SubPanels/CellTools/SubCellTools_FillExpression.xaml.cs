/*
 * Code-behind for the expression fill sub-panel. It routes the expression editor's insert-command
 * and insert-variable commands to the matching commands on the view model in DataContext, and
 * colours the text editor from the application theme. When the located visual service also
 * supplies theme colours, the editor takes dark mode, background, foreground and a gray shade from
 * it; a missing colour becomes its default value.
 */
using DataApp.Shared.WPFGUI.Controls.ExpressionEditor;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.WPFGUI.TextEditor.Controls.Helper;
using WelmeLio.Core.WPFGUI.Visuals.Interface;
using System.Windows;
using System.Windows.Input;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.SubPanels.CellTools
{
    public partial class SubCellTools_FillExpression : System.Windows.Controls.UserControl
    {
        private CommandBindingCollection? _commandBindings;

        public SubCellTools_FillExpression()
        {
            InitializeComponent();

            // Registers the cached bindings on this control, so the two expression commands can be
            // handled here.
            this.CommandBindings.AddRange(ViewCommandBindings);

            if (ZoneApplication.Current.Services.Locate<IAppVisualService>() is IThemeColorSupplier visualService)
            {
                ThemeHelper.ApplyTheme(textEditor, visualService.DarkMode, visualService.GetThemeColor("Background").GetValueOrDefault(),
                    visualService.GetThemeColor("Foreground").GetValueOrDefault(), visualService.GetThemeColor("Gray.S05").GetValueOrDefault());
            }
        }

        /// <summary>
        /// Null whenever DataContext is not this panel's model.
        /// </summary>
        public SubCellTools_FillExpressionModel? ViewModel => this.DataContext as SubCellTools_FillExpressionModel;

        public CommandBindingCollection ViewCommandBindings
        {
            get
            {
                // Built once on first access and reused afterwards, so repeated reads return the
                // same collection.
                if (this._commandBindings is null)
                {
                    this._commandBindings =
                    [
                        new CommandBinding(ExpressionCommands.InsertCommand,
                            (sender, args) => CommandMap.Exceute(sender, args, this.ViewModel?.CommandInsertCommand),
                            (sender, args) => CommandMap.CanExceute(sender, args, this.ViewModel?.CommandInsertCommand)),

                        new CommandBinding(ExpressionCommands.InsertVariable,
                            (sender, args) => CommandMap.Exceute(sender, args, this.ViewModel?.VariableInsertVariable),
                            (sender, args) => CommandMap.CanExceute(sender, args, this.ViewModel?.VariableInsertVariable))

                    ];
                }

                return (this._commandBindings);
            }
        }
    }
}
