/*
 * Code-behind for the job editor palette. Its constructor only loads the XAML content.
 */
using System.Windows;
using System.Windows.Controls;

namespace DataStream.WPFGUI.WindowView.Main.Panels
{
    /// <summary>
    /// Interaction logic for EditorJobPallete.xaml
    /// </summary>
    public partial class EditorJobPallete : UserControl
    {
        public EditorJobPallete()
        {
            InitializeComponent();
        }
    }
}
