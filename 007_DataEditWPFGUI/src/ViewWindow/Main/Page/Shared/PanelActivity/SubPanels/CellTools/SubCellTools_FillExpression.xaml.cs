/*
 * Code-behind for the fill-expression sub-panel: it initialises the XAML, adds the two expression
 * commands to the control's command bindings and themes the embedded text editor. Both commands
 * are forwarded to commands on the view model taken from DataContext. Theming happens only when
 * the located visual service also supplies theme colors.
 */
using DataApp.Shared.WPFGUI.Controls.ExpressionEditor;
using ICSharpCode.AvalonEdit;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.WPFGUI.TextEditor.CodeEditor.Helper;
using WelmeLio.Core.WPFGUI.Theming.Interface;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.SubPanels.CellTools;

/// <summary>
/// Interaction logic for SubCellTools_FillExpression.xaml
/// </summary>
public partial class SubCellTools_FillExpression : UserControl
{
    public SubCellTools_FillExpression()
    {
      this.InitializeComponent();
      this.CommandBindings.AddRange(this.ViewCommandBindings);
      // If the visual service does not supply theme colors, the editor keeps its default look.
      if (!(ApplicationInstance.Current.Services.Locate<IAppVisualService>() is IThemeColorSupplier instance))
        return;
      // GetValueOrDefault is used for each color, so a missing theme color becomes the default
      // color value and does not throw.
      ThemeHelper.ApplyTheme(this.textEditor, instance.DarkMode, instance.GetThemeColor("Background").GetValueOrDefault(), instance.GetThemeColor("Foreground").GetValueOrDefault(), instance.GetThemeColor("Gray.S05").GetValueOrDefault());
    }

    /// <summary>
    /// Null when DataContext is not a SubCellTools_FillExpressionModel; the bindings then pass a
    /// null command.
    /// </summary>
    public SubCellTools_FillExpressionModel ViewModel => this.DataContext as SubCellTools_FillExpressionModel;

    private CommandBindingCollection _commandBindings;
    public CommandBindingCollection ViewCommandBindings
    {
      get
      {
        // The collection is built once on first access and reused. Its handlers read ViewModel at
        // call time, so they follow later DataContext changes.
        if (this._commandBindings == null)
          this._commandBindings = new CommandBindingCollection()
          {
            new CommandBinding(ExpressionCommands.InsertCommand, ((sender, args) => CommandMap.Exceute(sender, args, this.ViewModel?.CommandInsertCommand)), ((sender, args) => CommandMap.CanExceute(sender, args, this.ViewModel?.CommandInsertCommand))),
            new CommandBinding(ExpressionCommands.InsertVariable, ((sender, args) => CommandMap.Exceute(sender, args, this.ViewModel?.VariableInsertVariable)), ((sender, args) => CommandMap.CanExceute(sender, args, this.ViewModel?.VariableInsertVariable)))
          };
        return this._commandBindings;
      }
    }
}
