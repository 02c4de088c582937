/*
 * Code-behind for the cleaner editor page that forwards WPF routed commands to matching commands
 * on an EditorCleanerModel taken from DataContext. The constructor adds eleven command bindings,
 * pairing the clipboard, duplicate, delete, undo/redo and move commands each with an execute and a
 * can-execute handler. Each handler reads ViewModel afresh, so a later DataContext change is
 * picked up without rebinding. When no EditorCleanerModel is present, execute handlers do nothing
 * and can-execute handlers leave CanExecute at its default of false, which disables the command.
 */
using DataApp.Shared.WPFGUI.EditorCleanerGroup;
using DataApp.Shared.WPFGUI.Shared.Interface;
using DataApp.Shared.WPFGUI.Commands;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Rendering;
using WelmeLio.Core.WPFGUI.Extensions;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;

namespace DataStream.WPFGUI.WindowView.Main.Panels{
    /// <summary>Interaction logic for PageEditorCleaner.xaml</summary>
    public partial class PageEditorCleaner : UserControl, IEditCleanerHost {
        public PageEditorCleaner(){
            InitializeComponent();
            Loaded += PageEditorCleaner_Loaded;
            // The bindings sit on the control itself, so they handle a routed command that starts
            // at a focused element inside this page and bubbles up to it.
            CommandBindings.AddRange(RoutedCommandBindings);
        }
        /// <summary>
        /// Uses 'as', so a missing or differently typed DataContext yields null instead of
        /// throwing; every handler below tests for that null.
        /// </summary>
        public EditorCleanerModel ViewModel => DataContext as EditorCleanerModel;
        /// <summary>
        /// Returns the same instance as ViewModel under a second name.
        /// </summary>
        public EditorCleanerModel CleanerModel => ViewModel;
        #region Routed Command Bindings
        private CommandBindingCollection _routedCommandBindings;
        private CommandBindingCollection RoutedCommandBindings {
            // Built once on first access and cached; the constructor is the first reader, so the
            // collection exists before any command can route here.
            get { return _routedCommandBindings ??= new CommandBindingCollection { 
                new(ApplicationCommands.Cut, ActionCut , CanCut), new(ApplicationCommands.Copy, ActionCopy , CanCopy), new(ApplicationCommands.Paste, ActionPaste , CanPaste), new(DataStreamCommands.PasteTop, ActionPasteTop , CanPasteTop), new(DataStreamCommands.PasteBottom, ActionPasteBottom , CanPasteBottom), new(DataStreamCommands.Duplicate, ActionDuplicate , CanDuplicate), new(ApplicationCommands.Delete, ActionDelete , CanDelete), new(ApplicationCommands.Undo, ActionUndo, CanUndo), new(ApplicationCommands.Redo, ActionRedo, CanRedo), new(ComponentCommands.MoveUp, ActionMoveUp, CanMoveUp), new(ComponentCommands.MoveDown, ActionMoveDown, CanMoveDown) }; } }
        /// <summary>
        /// Passes the routed command's parameter straight through to the model command.
        /// </summary>
        private void ActionCut(object sender, ExecutedRoutedEventArgs e) { if (ViewModel == null) return; ViewModel.CommandCut.Execute(e.Parameter); }
        /// <summary>
        /// Returning early without setting CanExecute leaves it false, so Cut stays disabled until
        /// a model is present.
        /// </summary>
        private void CanCut(object sender, CanExecuteRoutedEventArgs e) { if (ViewModel == null) return; e.CanExecute = ViewModel.CommandCut.CanExecute(e.Parameter); }
        private void ActionCopy(object sender, ExecutedRoutedEventArgs e) { if (ViewModel == null) return; ViewModel.CommandCopy.Execute(e.Parameter); }
        private void CanCopy(object sender, CanExecuteRoutedEventArgs e) { if (ViewModel == null) return; e.CanExecute = ViewModel.CommandCopy.CanExecute(e.Parameter); }
        private void ActionPaste(object sender, ExecutedRoutedEventArgs e) { if (ViewModel == null) return; ViewModel.CommandPaste.Execute(e.Parameter); }
        /// <summary>
        /// Also returns when the model has no paste command, which the other can-execute handlers
        /// do not test for.
        /// </summary>
        private void CanPaste(object sender, CanExecuteRoutedEventArgs e) { if(ViewModel?.CommandPaste == null) return; e.CanExecute = ViewModel.CommandPaste.CanExecute(e.Parameter);}
        /// <summary>
        /// Ignores e.Parameter and sends the literal "top", so one model paste command serves
        /// plain, top and bottom pastes, told apart by its argument.
        /// </summary>
        private void ActionPasteTop(object sender, ExecutedRoutedEventArgs e) { if (ViewModel == null) return; ViewModel.CommandPaste.Execute("top"); }
        /// <summary>
        /// Asks with the same "top" argument that ActionPasteTop sends, so the enabled state
        /// matches what executing would do.
        /// </summary>
        private void CanPasteTop(object sender, CanExecuteRoutedEventArgs e) { if (ViewModel?.CommandPaste == null) return; e.CanExecute = ViewModel.CommandPaste.CanExecute("top");}
        private void ActionPasteBottom(object sender, ExecutedRoutedEventArgs e) { if (ViewModel == null) return; ViewModel.CommandPaste.Execute("bottom"); }
        private void CanPasteBottom(object sender, CanExecuteRoutedEventArgs e) { if (ViewModel?.CommandPaste == null) return; e.CanExecute = ViewModel.CommandPaste.CanExecute("bottom");}
        private void ActionDuplicate(object sender, ExecutedRoutedEventArgs e) { if (ViewModel == null) return; ViewModel.CommandDuplicate.Execute(e.Parameter); }
        private void CanDuplicate(object sender, CanExecuteRoutedEventArgs e) { if (ViewModel == null) return; e.CanExecute = ViewModel.CommandDuplicate.CanExecute(e.Parameter); }
        private void ActionDelete(object sender, ExecutedRoutedEventArgs e) { if (ViewModel == null) return; ViewModel.CommandDelete.Execute(e.Parameter); }
        private void CanDelete(object sender, CanExecuteRoutedEventArgs e) { if (ViewModel == null) return; e.CanExecute = ViewModel.CommandDelete.CanExecute(e.Parameter); }
        private void ActionUndo(object sender, ExecutedRoutedEventArgs e) { if (ViewModel == null) return; ViewModel.CommandUndo.Execute(e.Parameter); }
        private void CanUndo(object sender, CanExecuteRoutedEventArgs e) { if (ViewModel == null) return; e.CanExecute = ViewModel.CommandUndo.CanExecute(e.Parameter); }
        private void ActionRedo(object sender, ExecutedRoutedEventArgs e) { if (ViewModel == null) return; ViewModel.CommandRedo.Execute(e.Parameter); }
        private void CanRedo(object sender, CanExecuteRoutedEventArgs e) { if (ViewModel == null) return; e.CanExecute = ViewModel.CommandRedo.CanExecute(e.Parameter); }
        private void ActionMoveUp(object sender, ExecutedRoutedEventArgs e) { if (ViewModel == null) return; ViewModel.CommandMoveUp.Execute(e.Parameter); }
        private void CanMoveUp(object sender, CanExecuteRoutedEventArgs e) { if (ViewModel == null) return; e.CanExecute = ViewModel.CommandMoveUp.CanExecute(e.Parameter); }
        private void ActionMoveDown(object sender, ExecutedRoutedEventArgs e) { if (ViewModel == null) return; ViewModel.CommandMoveDown.Execute(e.Parameter); }
        private void CanMoveDown(object sender, CanExecuteRoutedEventArgs e) { if (ViewModel == null) return; e.CanExecute = ViewModel.CommandMoveDown.CanExecute(e.Parameter); }
        #endregion
        /// <summary>
        /// Empty body, so the Loaded subscription in the constructor adds no behaviour.
        /// </summary>
        private void PageEditorCleaner_Loaded(object sender, RoutedEventArgs e) { }
}}
