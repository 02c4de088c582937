/*
 * Code-behind for the network options view. ViewModel casts DataContext, so it returns null when
 * none is set and throws when another type is set.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace DataEdit.WPFGUI.ViewWindow.Options.Pages
{
	/// <summary>
	/// Interaction logic for OptionPageNetwork.xaml
	/// </summary>
	public partial class OptionPageNetwork : UserControl
	{
		public OptionPageNetwork()
		{
			InitializeComponent();
		}
		
		public OptionPageNetworkModel ViewModel
		{
			get { return (OptionPageNetworkModel)DataContext; }
        }
	}
}
