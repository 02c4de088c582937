/*
 * Code-behind for the quick job editor page that binds only the Undo and Redo routed commands,
 * forwarding each to the matching command on the EditorJobQuickModel in DataContext. The bindings
 * are built once and added in the constructor.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DataApp.Shared.WPFGUI.Shared.Interface;


namespace DataStream.WPFGUI.WindowView.Main.Panels{
    /// <summary> Interaction logic for PageEditorJobQuick.xaml</summary>
    public partial class PageEditorJobQuick : UserControl{
        public PageEditorJobQuick(){
            InitializeComponent();
            Loaded += PageEditorJobQuick_Loaded;
            CommandBindings.AddRange(RoutedCommandBindings);}
        /// <summary>
        /// Direct cast, re-read on each call: null yields null, and another type throws.
        /// </summary>
        public EditorJobQuickModel ViewModel => (EditorJobQuickModel)DataContext;
        #region Routed Commmand Bindings

        private CommandBindingCollection _routedCommandBindings;
        private CommandBindingCollection RoutedCommandBindings{
            get{ return _routedCommandBindings ??= new CommandBindingCollection{
                new CommandBinding(ApplicationCommands.Undo, ActionUndo, CanUndo),
                new CommandBinding(ApplicationCommands.Redo, ActionRedo, CanRedo)};}}

        /// <summary>
        /// Passes the routed parameter unchanged; the model's command decides what is undone.
        /// </summary>
        private void ActionUndo(object sender, ExecutedRoutedEventArgs e){
            if(ViewModel == null) return;
            ViewModel.CommandUndo.Execute(e.Parameter);}
        /// <summary>
        /// With no model, CanExecute keeps its default of false, so Undo stays disabled.
        /// </summary>
        private void CanUndo(object sender, CanExecuteRoutedEventArgs e){
            if (ViewModel == null) return;
            e.CanExecute = ViewModel.CommandUndo.CanExecute(e.Parameter);}
        private void ActionRedo(object sender, ExecutedRoutedEventArgs e){
            if (ViewModel == null) return;
            ViewModel.CommandRedo.Execute(e.Parameter);}
        private void CanRedo(object sender, CanExecuteRoutedEventArgs e){
            if(ViewModel == null) return;
            e.CanExecute = ViewModel.CommandRedo.CanExecute(e.Parameter);}
        #endregion
        /// <summary>
        /// Empty body; the Loaded subscription adds no behaviour.
        /// </summary>
        private void PageEditorJobQuick_Loaded(object sender, RoutedEventArgs e) { }
}}
