/*
 * Provides the start page: a user control that shows the host window's icon, and a view model that
 * reports itself as a non-closable page titled "Home" with no class, name or file. The model can
 * delete a recent-file entry by removing it from both the cleaner and the job lists of a document
 * container found through its zone. Its save and close members do no work, reporting no changes
 * and that saving is not possible.
 */
using DataApp.Shared.WPFGUI.Shared.Interface;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.Text;
using WelmeLio.Core.WPFGUI.Common;
using WelmeLio.Core.WPFGUI.Extensions;
using DataStream.WPFGUI.WindowView.Main.Interface;
using System.Windows;
using System.Windows.Controls;

namespace DataStream.WPFGUI.WindowView.Main.Panels
{
    /// <summary>
    /// Interaction logic for PageStart.xaml
    /// </summary>
    public partial class PageStart : UserControl { public PageStart() => InitializeComponent();
        /// <summary>
        /// Runs when the control gets a new visual parent; if FindVisualParent returns a Window,
        /// its icon is copied to imgAppIcon, otherwise the image is left as it was.
        /// </summary>
        protected override void OnVisualParentChanged(DependencyObject oldParent) {
            Window mainWindow = this.FindVisualParent<Window>();
            if(mainWindow != null) { imgAppIcon.Source = mainWindow.Icon; }
            base.OnVisualParentChanged(oldParent); }
        public PageStartModel ViewModel => (PageStartModel)DataContext; }
    public class PageStartModel : BaseComponentViewModel, IStreamPage {
        public PageStartModel(ZoneBase modelZone) : base(modelZone) { }
        protected override void DisposeObject() => base.DisposeObject();
        public string Class => string.Empty;
        public string Title => "Home";
        public string Name => string.Empty;
        public string FileName => string.Empty;
        public bool ShowClose => false;
        #region Private Variables
        private IDocumentContainer _documentContainer;
        private RelayCommand _relayCmdDelete;
        #endregion
        public IDocumentContainer Document{ get {
                // Located on first read and cached; if Locate returns null, the lookup runs again
                // on the next read.
                if (_documentContainer == null) { _documentContainer = Zone.Locate<IDocumentContainer>(); }
                return _documentContainer; } }
        public RelayCommand CommandDelete => _relayCmdDelete ??= new RelayCommand(ActionDelete, ActionCanDelete);
        private void ActionDelete(object objParams) {
            if (objParams is MRUEntry mruEntry) {
                // The entry is removed from both lists, so deleting works whichever list supplied
                // it.
                Document.CleanerMRUFiles.Remove(mruEntry);
                Document.JobMRUFiles.Remove(mruEntry); } }
        /// <summary>
        /// Enables delete only when the command parameter is an MRUEntry; any other parameter,
        /// including null, disables it.
        /// </summary>
        private bool ActionCanDelete(object objParam) => (objParam is MRUEntry);
        public void UpdateTitle() { }
        public void ShowGuide() { }
        public bool Document_HasChanged() => false;
        public bool Document_Save() => true;
        public bool Document_CanSave() => false;
        public bool Document_SaveAs() => true;
        public bool Document_CanSaveAs() => false;
        public void Document_Close() { }
    }
}
