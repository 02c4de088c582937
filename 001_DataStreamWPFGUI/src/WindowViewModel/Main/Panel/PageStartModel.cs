/*
 * A fixed "Home" page for the document area whose only action is deleting an entry from the
 * recently used lists. It fills the page interface with constant values: empty class, name and
 * file name, no close button, and a document that never reports changes. Save and save-as both
 * return true, while their can-checks return false. The document container is found through the
 * zone on first use and then cached.
 */
using DataApp.Shared.WPFGUI.Shared.Interface;
using DataStream.WPFGUI.WindowViewModel.Main.Interface;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.WPFGUI.Common;

namespace DataStream.WPFGUI.WindowViewModel.Main.Panel;

public class PageStartModel : BaseComponentViewModel, IStreamPage
{
    #region Properties

    private IDocumentContainer _documentContainer = null;

    #endregion //Properties

    #region Constructor

    public PageStartModel(ZoneBase modelZone) : base(modelZone)
    { }

    protected override void DisposeObject()
    {
        base.DisposeObject();
    }

    #endregion //Constructor

    #region IStreamPage

    public string Class => string.Empty;

    public string Title => "Home";

    public string Name => string.Empty;

    public string FileName => string.Empty;

    public bool ShowClose => false;

    public IDocumentContainer Document
    {
        get
        {
            // The lookup through the zone runs only while the field is null; later reads reuse the
            // cached container.
            _documentContainer ??= Zone.Locate<IDocumentContainer>();
            return _documentContainer;
        }
    }

    private RelayCommand _relayCmdDelete;

    public RelayCommand CommandDelete => _relayCmdDelete ?? (_relayCmdDelete = new RelayCommand(ActionDelete, ActionCanDelete));

    private void ActionDelete(object objParams)
    {
        if (objParams is MRUEntry cleanerHandle)
        {
            // The command parameter does not say which list the entry came from, so it is removed
            // from both the cleaner list and the job list.
            Document.CleanerMRUFiles.Remove(cleanerHandle);
            Document.JobMRUFiles.Remove(cleanerHandle);
        }
    }

    private bool ActionCanDelete(object objParam)
    {
        return objParam is MRUEntry;
    }

    public void UpdateTitle()
    {
        // Start page has no title changes
    }

    public void ShowGuide()
    { }

    public bool Document_HasChanged()
    {
        return false;
    }

    public bool Document_Save()
    {
        return true;
    }

    public bool Document_CanSave()
    {
        return false;
    }

    public bool Document_SaveAs()
    {
        return true;
    }

    public bool Document_CanSaveAs()
    {
        return false;
    }

    public void Document_Close()
    { }

    #endregion //IStreamPage
}
