/*
 * Code-behind for a XAML user control holding no state: the constructor loads the markup and hooks
 * Unloaded, which unhooks itself on the first unload.
 */
namespace DataStream.WPFGUI.WindowView.Main.EditorJob.Shared
{
    using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
    using DataStream.Engine.Job.Rules;
    using DataStream.WPFGUI.WindowView.Main.Interface;
    using WelmeLio.Core.Common;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for JobHeaderMulti.xaml
    /// </summary>
    public partial class JobHeaderMulti : UserControl
    {
        public JobHeaderMulti()
        {
            this.InitializeComponent();

            // Because the handler removes itself, this subscription lives only until the first
            // Unloaded event.
            this.Unloaded += Control_Unloaded;
        }

        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Unloaded -= Control_Unloaded;
        }
    }
}
