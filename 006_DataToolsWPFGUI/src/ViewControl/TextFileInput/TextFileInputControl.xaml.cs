/*
 * Code-behind for the text file input view: it loads the XAML and subscribes to Unloaded, whose
 * handler only removes that subscription.
 */
using System.Windows;
using System.Windows.Controls;

namespace DataTools.WPFGUI.ViewControl.TextFileInput
{
	/// <summary>
	/// Interaction logic for TextFileInputControl.xaml
	/// </summary>
	public partial class TextFileInputControl
		: UserControl
	{
		public TextFileInputControl()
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
