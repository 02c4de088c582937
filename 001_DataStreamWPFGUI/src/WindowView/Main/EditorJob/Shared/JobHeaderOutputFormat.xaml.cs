/*
 * Code-behind for a XAML user control that only loads its markup and attaches an Unloaded handler
 * that detaches itself when the control first unloads.
 */
namespace DataStream.WPFGUI.WindowView.Main.EditorJob.Shared
{
    using DataStream.Engine.Job.Rules.OutputFormat.Shared;
    using DataStream.WPFGUI.WindowView.Main.Interface;
    using WelmeLio.Core.Common;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for JobHeaderOutputFormat.xaml
    /// </summary>
    public partial class JobHeaderOutputFormat : UserControl
    {
        public JobHeaderOutputFormat()
        {
            this.InitializeComponent();

            // The handler is added only here, so it runs at most once per instance.
            this.Unloaded += Control_Unloaded;
        }

        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Unloaded -= Control_Unloaded;
        }
    }
}
