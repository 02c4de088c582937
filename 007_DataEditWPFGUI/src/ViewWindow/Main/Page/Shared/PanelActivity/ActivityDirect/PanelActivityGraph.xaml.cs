/*
 * Code-behind that gives the bound PanelActivityGraphModel copy and save-as callbacks, which
 * render graphContent to the clipboard or to an image file. The ViewModel setter detaches those
 * callbacks from the old model and attaches them to the new one. It runs whenever DataContext
 * changes, on Loaded and on Unloaded. Unloaded clears the model and unhooks the handlers, and
 * Loaded hooks them up again.
 */
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.ActivityDirect.Model;
using WelmeLio.Core.WPFGUI.Messages;
using System.Windows;
using System.Windows.Controls;
using WelmeLio.Core.WPFGUI.Extensions;
using WelmeLio.Core.WPFGUI.Helper;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.ActivityDirect
{
    /// <summary>
    /// Interaction logic for PanelActivityGraph.xaml
    /// </summary>
    public partial class PanelActivityGraph : UserControl
    {
        #region WPF Window

        public PanelActivityGraph()
        {
            InitializeComponent();
            Loaded += PanelActivityGraph_Loaded;
            Unloaded += PanelActivityGraph_Unloaded;
            DataContextChanged += PanelActivityGraph_DataContextChanged;

        }

        #endregion
        #region WPF Window

        PanelActivityGraphModel _activityGraphModel;
        private void PanelActivityGraph_Unloaded(object sender, RoutedEventArgs e)
        {
            // Setting null clears the callbacks on the model, so it can no longer call into this
            // unloaded control.
            ViewModel = null;
            DataContextChanged -= PanelActivityGraph_DataContextChanged;
            Unloaded -= PanelActivityGraph_Unloaded;
        }

        private void PanelActivityGraph_Loaded(object sender, RoutedEventArgs e)
        {
            // Removing before adding keeps exactly one subscription, whether Loaded follows the
            // constructor or a previous Unloaded.
            DataContextChanged -= PanelActivityGraph_DataContextChanged;
            DataContextChanged += PanelActivityGraph_DataContextChanged;
            Unloaded -= PanelActivityGraph_Unloaded;
            Unloaded += PanelActivityGraph_Unloaded;
            ViewModel = DataContext as PanelActivityGraphModel;
        }

        #region ViewModel

        void PanelActivityGraph_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ViewModel = DataContext as PanelActivityGraphModel;
        }

        public PanelActivityGraphModel ViewModel
        {
            get => _activityGraphModel;
            private set
            {
                // Skips the swap when the same model is set again, so its callbacks are not
                // cleared and rebuilt.
                if (Equals(_activityGraphModel, value)) return;

                if (_activityGraphModel != null)
                {
                    _activityGraphModel.InjectCopyAction = null;
                    _activityGraphModel.InjectSaveAsAction = null;
                }

                _activityGraphModel = value;

                if (_activityGraphModel != null)
                {
                    // The lambdas capture this control's graphContent, so the model can only copy
                    // or save while it is attached here.
                    _activityGraphModel.InjectCopyAction = () => graphContent.CopyElementImageToClipboard();
                    _activityGraphModel.InjectSaveAsAction = (fileName) => graphContent.SaveElementAsImage(fileName);
                    }
                }
            }

        #endregion

        #endregion

    }
}
