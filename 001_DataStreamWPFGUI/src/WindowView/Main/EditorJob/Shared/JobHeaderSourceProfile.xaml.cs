/*
 * Code-behind for a XAML user control that initializes its markup and hooks Unloaded; the handler
 * unhooks itself, so it runs on the first unload only.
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
    /// Interaction logic for JobHeaderSourceProfile.xaml
    /// </summary>
    public partial class JobHeaderSourceProfile : UserControl
    {
        public JobHeaderSourceProfile()
        {
            this.InitializeComponent();

            // Attached once in the constructor; a later reload does not re-attach it, so later
            // unloads run no handler.
            this.Unloaded += Control_Unloaded;
        }

        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Unloaded -= Control_Unloaded;
        }
    }
}
