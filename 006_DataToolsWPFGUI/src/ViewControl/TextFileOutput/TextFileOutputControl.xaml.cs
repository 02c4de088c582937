/*
 * Code-behind for the text file output view: it loads the XAML and subscribes to Unloaded, whose
 * handler only removes that subscription.
 */
using System.Windows;
using System.Windows.Controls;

namespace DataTools.WPFGUI.ViewControl.TextFileOutput
{
	/// <summary>
	/// Interaction logic for TextFileOutputControl.xaml
	/// </summary>
	public partial class TextFileOutputControl 
		: UserControl
	{
		public TextFileOutputControl()
		{
			InitializeComponent();
			Unloaded += Control_Unloaded;
		}

		private void Control_Unloaded(object sender, RoutedEventArgs e)
		{
			Unloaded -= Control_Unloaded;
		}
	}
}
