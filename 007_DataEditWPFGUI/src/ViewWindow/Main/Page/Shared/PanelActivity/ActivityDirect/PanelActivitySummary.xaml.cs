using System.Windows;
using System.Windows.Controls;
using DataApp.Shared.WPFGUI.Services;
using DataEdit.WPFGUI.Constant;
using DataEdit.WPFGUI.Messages.Constant;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.Shared;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModel;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.ActivityDirect
{
	/// <summary>
	/// Interaction logic for PanelActivitySummary.xaml
	/// </summary>
	public partial class PanelActivitySummary : UserControl
	{
		///===========================================================================
		/// <summary>  Constructor for this WPF UserControl object. </summary>
		///===========================================================================
		public PanelActivitySummary() {
			// Must run first so gridSummary exists before its colour scheme is set.
			this.InitializeComponent();

			// The cast yields null when no visual service is registered or it is another
			// implementation. In that case the grid keeps its default colour scheme.
			DataEditAppVisualService appVer = ApplicationInstance.Current.Services.Locate<WelmeLio.ApplicationCore.WPF.Interfaces.IAppVisualService>() as DataEditAppVisualService;
			if (appVer != null) {
				this.gridSummary.ColorScheme = appVer.Scheme;
			}
		}

		///===========================================================================
		/// <summary>  /// Gets the view model (same as DataContext, but strongly typed. </summary>
		///
		/// <value>	The view model object (same as DataContext). </value>
		///===========================================================================
		public PanelActivitySummaryModel ViewModel => this.DataContext as PanelActivitySummaryModel;
	}
}
