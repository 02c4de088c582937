/*
 * Code-behind for the job throughput side panel. Its constructor only loads the XAML content, and
 * it holds no state or logic of its own.
 */
using DataStream.Engine.Actions.Preview;
using DataStream.Engine.Job;
using DataStream.Engine.Model;
using DataStream.WPFGUI.Messages;
using DataStream.WPFGUI.WindowView.Main.Interface;
using DataStream.WPFGUI.WindowView.Preview.Model;
using WelmeLio.Core.MVVM.Helper;
using System.Windows;
using System.Windows.Controls;

namespace DataStream.WPFGUI.WindowView.Main.PanelSide
{
    public partial class PanelJobThroughPut : UserControl
    {
		public PanelJobThroughPut()
		{
			InitializeComponent();
		}
	}
}
