/*
 * Code-behind for a user control that reads its DataContext as an EditorJobModel and, at
 * construction, adds a lazily built, empty command binding collection to its own CommandBindings.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DataStream.WPFGUI.WindowView.Main.Panels {
    /// <summary> Interaction logic for EditorJobHost.xaml</summary>
    public partial class EditorJobHost : UserControl {
        public EditorJobHost() {
            InitializeComponent();
            this.CommandBindings.AddRange(this.RoutedCommandBindings); }

        /// <summary>
        /// Direct cast, so a DataContext of another type throws when read, while a null DataContext
        /// yields null.
        /// </summary>
        public EditorJobModel ViewModel => (EditorJobModel)DataContext;


        #region Routed Commmand Bindings
        private CommandBindingCollection _routedCommandBindings;
        private CommandBindingCollection RoutedCommandBindings => _routedCommandBindings ?? (_routedCommandBindings = new CommandBindingCollection { });
        #endregion
}}
