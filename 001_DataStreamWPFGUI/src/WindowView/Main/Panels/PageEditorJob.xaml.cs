/*
 * Code-behind for the job editor page that forwards WPF routed commands to commands on the
 * EditorJobModel held in DataContext. The constructor subscribes an empty Loaded handler and adds
 * eleven bindings. Each binding pairs a routed command with an execute handler that calls the
 * model's command and a can-execute handler that asks the same command. ViewModel is re-read on
 * every call, so the handlers follow DataContext changes. With a null DataContext, execute
 * handlers return early and can-execute handlers leave CanExecute false, so the commands stay
 * disabled.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DataApp.Shared.WPFGUI.Commands; using DataApp.Shared.WPFGUI.Shared.Interface;

namespace DataStream.WPFGUI.WindowView.Main.Panels{
    /// <summary> Interaction logic for PageEditorJob.xaml</summary>
    public partial class PageEditorJob : UserControl{
        public PageEditorJob(){
            InitializeComponent();
            Loaded += PageEditorJob_Loaded;
            CommandBindings.AddRange(RoutedCommandBindings);
        }
        /// <summary>
        /// Direct cast: null passes through as null, but a DataContext of another type throws
        /// InvalidCastException inside whichever handler reads it.
        /// </summary>
        public EditorJobModel ViewModel => (EditorJobModel)DataContext;

        #region Routed Commmand Bindings
        private CommandBindingCollection _routedCommandBindings;
        private CommandBindingCollection RoutedCommandBindings {
            // Created once on first access and cached; the constructor reads it, so all eleven
            // bindings are in place before the page can receive commands.
            get { return _routedCommandBindings ??= new CommandBindingCollection { 
                new(ApplicationCommands.Cut, ActionCut , CanCut),
                new(ApplicationCommands.Copy, ActionCopy , CanCopy),
                new(ApplicationCommands.Paste, ActionPaste , CanPaste),
                new(DataStreamCommands.PasteTop, ActionPasteTop , CanPasteTop),
                new(DataStreamCommands.PasteBottom, ActionPasteBottom , CanPasteBottom),
                new(DataStreamCommands.Duplicate, ActionDuplicate , CanDuplicate),
                new(ApplicationCommands.Delete, ActionDelete , CanDelete),
                new(ApplicationCommands.Undo, ActionUndo, CanUndo),
                new(ApplicationCommands.Redo, ActionRedo, CanRedo),
                new(ComponentCommands.MoveUp, ActionMoveUp, CanMoveUp),
                new(ComponentCommands.MoveDown, ActionMoveDown, CanMoveDown), }; } }
        private void ActionCut(object sender, ExecutedRoutedEventArgs e) {
            // Covers a page shown before its DataContext is assigned; the command is then silently
            // ignored.
            if (ViewModel == null) return;
            ViewModel.CommandCut.Execute(e.Parameter); }
        private void CanCut(object sender, CanExecuteRoutedEventArgs e) {
            if (ViewModel == null) return;
            // The model command's answer alone decides whether the routed Cut command is enabled
            // for this page.
            e.CanExecute = ViewModel.CommandCut.CanExecute(e.Parameter); }

		private void ActionCopy(object sender, ExecutedRoutedEventArgs e) {
            if (ViewModel == null) return;
            ViewModel.CommandCopy.Execute(e.Parameter); }
        private void CanCopy(object sender, CanExecuteRoutedEventArgs e) {
            if (ViewModel == null) return;
            e.CanExecute = ViewModel.CommandCopy.CanExecute(e.Parameter); }

		private void ActionPaste(object sender, ExecutedRoutedEventArgs e) {
            if (ViewModel == null) return;
            ViewModel.CommandPaste.Execute(e.Parameter); }
        private void CanPaste(object sender, CanExecuteRoutedEventArgs e) {
            // Unlike CanPasteTop and CanPasteBottom, this tests only the model for null and not
            // its paste command.
            if (ViewModel == null) return;
            e.CanExecute = ViewModel.CommandPaste.CanExecute(e.Parameter); }

        private void ActionPasteTop(object sender, ExecutedRoutedEventArgs e) {
            if (ViewModel == null) return;
            // The literal "top" replaces e.Parameter, so the same model paste command handles
            // plain, top and bottom pastes, told apart by its argument.
            ViewModel.CommandPaste.Execute("top"); }
        private void CanPasteTop(object sender, CanExecuteRoutedEventArgs e) {
            // Returning here also covers a model without a paste command; CanExecute then stays
            // false.
            if (ViewModel?.CommandPaste == null) return;
            e.CanExecute = ViewModel.CommandPaste.CanExecute("top"); }

		private void ActionPasteBottom(object sender, ExecutedRoutedEventArgs e) {
            if (ViewModel == null) return;
            // Same pattern as paste-top, with the literal "bottom".
            ViewModel.CommandPaste.Execute("bottom"); }
        private void CanPasteBottom(object sender, CanExecuteRoutedEventArgs e) {
            if (ViewModel?.CommandPaste == null) return;
            // Queries with "bottom" so the enabled state matches the argument that
            // ActionPasteBottom sends.
            e.CanExecute = ViewModel.CommandPaste.CanExecute("bottom"); }

		private void ActionDuplicate(object sender, ExecutedRoutedEventArgs e) {
            if (ViewModel == null) return;
            ViewModel.CommandDuplicate.Execute(e.Parameter); }
        private void CanDuplicate(object sender, CanExecuteRoutedEventArgs e) {
            if (ViewModel == null) return;
            e.CanExecute = ViewModel.CommandDuplicate.CanExecute(e.Parameter); }

		/// <summary>
		/// Delete is the application-wide routed command; what gets removed is up to the model's
		/// delete command, which receives e.Parameter as is.
		/// </summary>
		private void ActionDelete(object sender, ExecutedRoutedEventArgs e) {
            if (ViewModel == null) return;
            ViewModel.CommandDelete.Execute(e.Parameter); }
        private void CanDelete(object sender, CanExecuteRoutedEventArgs e) {
            if (ViewModel == null) return;
            e.CanExecute = ViewModel.CommandDelete.CanExecute(e.Parameter); }

		private void ActionUndo(object sender, ExecutedRoutedEventArgs e) {
            if (ViewModel == null) return;
            ViewModel.CommandUndo.Execute(e.Parameter); }
        private void CanUndo(object sender, CanExecuteRoutedEventArgs e) {
            if (ViewModel == null) return;
            e.CanExecute = ViewModel.CommandUndo.CanExecute(e.Parameter); }

		private void ActionRedo(object sender, ExecutedRoutedEventArgs e) {
            if (ViewModel == null) return;
            ViewModel.CommandRedo.Execute(e.Parameter); }
        private void CanRedo(object sender, CanExecuteRoutedEventArgs e) {
            if (ViewModel == null) return;
            e.CanExecute = ViewModel.CommandRedo.CanExecute(e.Parameter); }

		/// <summary>
		/// MoveUp and MoveDown come from ComponentCommands; the model's move commands receive
		/// e.Parameter unchanged.
		/// </summary>
		private void ActionMoveUp(object sender, ExecutedRoutedEventArgs e) {
            if (ViewModel == null) return;
            ViewModel.CommandMoveUp.Execute(e.Parameter); }
        private void CanMoveUp(object sender, CanExecuteRoutedEventArgs e) {
            if (ViewModel == null) return;
            e.CanExecute = ViewModel.CommandMoveUp.CanExecute(e.Parameter); }

		private void ActionMoveDown(object sender, ExecutedRoutedEventArgs e) {
            if (ViewModel == null) return;
            ViewModel.CommandMoveDown.Execute(e.Parameter); }
        private void CanMoveDown(object sender, CanExecuteRoutedEventArgs e) {
            if (ViewModel == null) return;
            e.CanExecute = ViewModel.CommandMoveDown.CanExecute(e.Parameter); }
        #endregion
        /// <summary>
        /// Empty body, so subscribing to Loaded in the constructor adds no behaviour.
        /// </summary>
        private void PageEditorJob_Loaded(object sender, RoutedEventArgs e) { }
}}
