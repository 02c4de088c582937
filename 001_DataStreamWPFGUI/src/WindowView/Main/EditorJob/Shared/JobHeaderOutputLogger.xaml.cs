/*
 * Code-behind for a XAML user control with no logic of its own: it initializes its markup and
 * subscribes to Unloaded, and that handler cancels the subscription the first time it fires.
 */
namespace DataStream.WPFGUI.WindowView.Main.EditorJob.Shared
{
    using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
    using DataStream.Engine.Job.Rules;
    using DataStream.WPFGUI.WindowView.Main.Interface;
    using WelmeLio.Core.Common;
    using WelmeLio.Core.Extensions;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for JobHeaderOutputLogger.xaml
    /// </summary>
    public partial class JobHeaderOutputLogger : UserControl
    {
        public JobHeaderOutputLogger()
        {
            this.InitializeComponent();

            // After the first unload the handler is gone, and it is not re-added if the control
            // loads again.
            this.Unloaded += Control_Unloaded;
        }

        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Unloaded -= Control_Unloaded;
        }

        
    }
}
