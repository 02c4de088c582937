namespace DataStream.WPFGUI.WindowView.Main.EditorJob.Shared
{
    using DataStream.WPFGUI.WindowView.Main.Interface;
    using WelmeLio.Core.Common;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for Options_Home.xaml
    /// </summary>
    public partial class Options_Home : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Options_Home"/> class.
        /// </summary>
        public Options_Home()
        {
            // The Unloaded handler is attached here and detaches itself when first called.
            this.InitializeComponent();

            this.Unloaded += Control_Unloaded;
        }

        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            // Only the first unload reaches this handler.
            this.Unloaded -= Control_Unloaded;
        }
    }
}
