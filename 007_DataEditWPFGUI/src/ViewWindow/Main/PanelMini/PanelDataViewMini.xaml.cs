/*
 * Code-behind that only loads its markup and exposes the DataContext as a PanelDataViewMiniModel,
 * which is null when the context is any other type.
 */
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;

using System.Windows;
using System.Windows.Controls;

namespace DataEdit.WPFGUI.ViewWindow.Main.PanelMini
    {
    /// <summary>
    /// Interaction logic for PanelDataViewMini.xaml
    /// </summary>
    public partial class PanelDataViewMini : UserControl
        {
        public PanelDataViewMini( )
            {
            InitializeComponent( );
            }
        
        public PanelDataViewMiniModel ViewModel => DataContext as PanelDataViewMiniModel;
        }
    }
