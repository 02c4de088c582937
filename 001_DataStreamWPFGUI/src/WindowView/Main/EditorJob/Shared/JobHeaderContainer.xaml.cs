/*
 * Code-behind for a XAML user control that builds its content in the constructor and removes its
 * own Unloaded handler once the control first unloads.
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
    /// Interaction logic for JobHeaderContainer.xaml
    /// </summary>
    public partial class JobHeaderContainer : UserControl
    {
        public JobHeaderContainer()
        {
            this.InitializeComponent();

            // Subscribed once per instance, so a reload after the first unload does not trigger
            // the handler.
            this.Unloaded += Control_Unloaded;
        }

        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Unloaded -= Control_Unloaded;
        }
    }
}
