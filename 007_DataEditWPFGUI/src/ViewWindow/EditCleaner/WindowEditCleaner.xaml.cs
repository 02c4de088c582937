/*
 * Code-behind of the cleaner editor window. It routes the window's commands (run, rule editing,
 * clipboard, undo and redo, save, guide and close) to commands of the view model held in its
 * DataContext, and it lets that view model stop the window from closing. Each binding looks up the
 * view model only when the command runs or is queried, so a DataContext set after construction is
 * still picked up. When there is no view model or no cleaner model yet, the null-conditional chain
 * passes a null command to CommandMap.
 */
using System.ComponentModel;
using System.Windows.Input;
using DataEdit.WPFGUI.ViewWindow.EditCleaner.Commands;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.WPFGUI.Theme.WindowStyle;

namespace DataEdit.WPFGUI.ViewWindow.EditCleaner
{
    /// <summary>
    /// Interaction logic for WindowEditCleaner.xaml
    /// </summary>
    public partial class WindowEditCleaner : ThemeWindow
    {
        public WindowEditCleaner()
        {
            InitializeComponent();
            // Paste Top and Paste Bottom use the same paste command as ApplicationCommands.Paste
            // and pass "top" or "bottom" as the extra argument. Save and SaveAs call the document
            // methods directly and are enabled only when the matching Document_Can method returns
            // true, so a missing cleaner model leaves them disabled. ShowGuide and Close have no
            // can-execute handler, so WPF treats them as enabled whenever their executed handler
            // exists.
            CommandBindings.AddRange(new[]
            {
                new CommandBinding(EditCleanerCommands.RunCleaner, (s, e) => CommandMap.Exceute(s, e, ViewModel?.CommandRunCleaner), (s, e) => CommandMap.CanExceute(s, e, ViewModel?.CommandRunCleaner)),
                new CommandBinding(EditCleanerCommands.DuplicateRule, (s, e) => CommandMap.Exceute(s, e, ViewModel?.CleanerModel?.CommandDuplicate), (s, e) => CommandMap.CanExceute(s, e, ViewModel?.CleanerModel?.CommandDuplicate)),
                new CommandBinding(EditCleanerCommands.DeleteRule, (s, e) => CommandMap.Exceute(s, e, ViewModel?.CleanerModel?.CommandDelete), (s, e) => CommandMap.CanExceute(s, e, ViewModel?.CleanerModel?.CommandDelete)),
                new CommandBinding(EditCleanerCommands.MoveRuleUp, (s, e) => CommandMap.Exceute(s, e, ViewModel?.CleanerModel?.CommandMoveUp), (s, e) => CommandMap.CanExceute(s, e, ViewModel?.CleanerModel?.CommandMoveUp)),
                new CommandBinding(EditCleanerCommands.MoveRuleDown, (s, e) => CommandMap.Exceute(s, e, ViewModel?.CleanerModel?.CommandMoveDown), (s, e) => CommandMap.CanExceute(s, e, ViewModel?.CleanerModel?.CommandMoveDown)),
                new CommandBinding(EditCleanerCommands.PasteTop, (s, e) => CommandMap.Exceute(s, e, ViewModel?.CleanerModel?.CommandPaste, "top"), (s, e) => CommandMap.CanExceute(s, e, ViewModel?.CleanerModel?.CommandPaste, "top")),
                new CommandBinding(EditCleanerCommands.PasteBottom, (s, e) => CommandMap.Exceute(s, e, ViewModel?.CleanerModel?.CommandPaste, "bottom"), (s, e) => CommandMap.CanExceute(s, e, ViewModel?.CleanerModel?.CommandPaste, "bottom")),
                new CommandBinding(ApplicationCommands.Cut, (s, e) => CommandMap.Exceute(s, e, ViewModel?.CleanerModel?.CommandCut), (s, e) => CommandMap.CanExceute(s, e, ViewModel?.CleanerModel?.CommandCut)),
                new CommandBinding(ApplicationCommands.Copy, (s, e) => CommandMap.Exceute(s, e, ViewModel?.CleanerModel?.CommandCopy), (s, e) => CommandMap.CanExceute(s, e, ViewModel?.CleanerModel?.CommandCopy)),
                new CommandBinding(ApplicationCommands.Paste, (s, e) => CommandMap.Exceute(s, e, ViewModel?.CleanerModel?.CommandPaste), (s, e) => CommandMap.CanExceute(s, e, ViewModel?.CleanerModel?.CommandPaste)),
                new CommandBinding(ApplicationCommands.Undo, (s, e) => CommandMap.Exceute(s, e, ViewModel?.CleanerModel?.CommandUndo), (s, e) => CommandMap.CanExceute(s, e, ViewModel?.CleanerModel?.CommandUndo)),
                new CommandBinding(ApplicationCommands.Redo, (s, e) => CommandMap.Exceute(s, e, ViewModel?.CleanerModel?.CommandRedo), (s, e) => CommandMap.CanExceute(s, e, ViewModel?.CleanerModel?.CommandRedo)),
                new CommandBinding(ApplicationCommands.Save, (s, e) => ViewModel?.CleanerModel?.Document_Save(), (s, e) => e.CanExecute = ViewModel?.CleanerModel?.Document_CanSave() == true),
                new CommandBinding(ApplicationCommands.SaveAs, (s, e) => ViewModel?.CleanerModel?.Document_SaveAs(), (s, e) => e.CanExecute = ViewModel?.CleanerModel?.Document_CanSaveAs() == true),
                new CommandBinding(EditCleanerCommands.ShowGuide, (s, e) => ViewModel?.CleanerModel?.ShowGuide()),
                new CommandBinding(ApplicationCommands.Close, (s, e) => Close()),
            });
            // Closing is a cancellable event, so the save prompt in ConfirmClose can keep the
            // window open.
            Closing += Window_Closing;
        }

        /// <summary>
        /// This is null until the DataContext is set to a WindowEditCleanerModel, and every command
        /// handler above reads the view model through this property.
        /// </summary>
        public WindowEditCleanerModel ViewModel => DataContext as WindowEditCleanerModel;

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // With no view model the close goes ahead. Otherwise ConfirmClose decides, and a false
            // answer cancels the close: the prompt went unanswered, the user cancelled, or a save
            // was asked for and Document_Save returned false.
            e.Cancel = ViewModel != null && !ViewModel.ConfirmClose();
        }
    }
}
