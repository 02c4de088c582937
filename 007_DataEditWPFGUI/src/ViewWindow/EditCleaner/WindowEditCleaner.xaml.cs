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
            CommandBindings.AddRange(new[]
            {
                new CommandBinding(EditCleanerCommands.RunCleaner, (s, e) => CommandMap.Exceute(s, e, ViewModel?.CommandRunCleaner), (s, e) => CommandMap.CanExceute(s, e, ViewModel?.CommandRunCleaner)),
                new CommandBinding(EditCleanerCommands.DuplicateRule, (s, e) => CommandMap.Exceute(s, e, ViewModel?.CleanerModel?.CommandDuplicate), (s, e) => CommandMap.CanExceute(s, e, ViewModel?.CleanerModel?.CommandDuplicate)),
                new CommandBinding(EditCleanerCommands.DeleteRule, (s, e) => CommandMap.Exceute(s, e, ViewModel?.CleanerModel?.CommandDelete), (s, e) => CommandMap.CanExceute(s, e, ViewModel?.CleanerModel?.CommandDelete)),
                new CommandBinding(EditCleanerCommands.MoveRuleUp, (s, e) => CommandMap.Exceute(s, e, ViewModel?.CleanerModel?.CommandMoveUp), (s, e) => CommandMap.CanExceute(s, e, ViewModel?.CleanerModel?.CommandMoveUp)),
                new CommandBinding(EditCleanerCommands.MoveRuleDown, (s, e) => CommandMap.Exceute(s, e, ViewModel?.CleanerModel?.CommandMoveDown), (s, e) => CommandMap.CanExceute(s, e, ViewModel?.CleanerModel?.CommandMoveDown)),
                new CommandBinding(EditCleanerCommands.PasteTop, (s, e) => CommandMap.Exceute(s, e, ViewModel?.CleanerModel?.CommandPaste, "Top"), (s, e) => CommandMap.CanExceute(s, e, ViewModel?.CleanerModel?.CommandPaste, "Top")),
                new CommandBinding(EditCleanerCommands.PasteBottom, (s, e) => CommandMap.Exceute(s, e, ViewModel?.CleanerModel?.CommandPaste, "Bottom"), (s, e) => CommandMap.CanExceute(s, e, ViewModel?.CleanerModel?.CommandPaste, "Bottom")),
                new CommandBinding(EditCleanerCommands.ShowGuide, (s, e) => ViewModel?.CleanerModel?.ShowGuide()),
                new CommandBinding(ApplicationCommands.Close, (s, e) => Close()),
            });
            Closing += Window_Closing;
        }

        public WindowEditCleanerModel ViewModel => DataContext as WindowEditCleanerModel;

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            e.Cancel = ViewModel != null && !ViewModel.ConfirmClose();
        }
    }
}
