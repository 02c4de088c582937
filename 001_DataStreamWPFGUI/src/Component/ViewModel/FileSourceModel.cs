/*
 * Wraps a FileSource so views can bind to it through the TextFile property. The view manager
 * service is looked up in the current application's service registry on first access and kept in
 * _viewManagerService, so later reads skip the lookup.
 */
using DataStream.Engine.Job.Rules.Model;
using WelmeLio.Core.Architecture;
using WelmeLio.Core.MVVM.ViewModel;
using WelmeLio.Core.MVVM.EntityRelationship.Implimentation;
using WelmeLio.Core.MVVM.EntityRelationship.Service;

using ZoneManager = WelmeLio.Core.Architecture.ZoneManager;

namespace DataStream.WPFGUI.Component.ViewModel;

/////////////////////////////////////////////////////////////////////////

public class FileSourceModel : BaseViewModel
{
    private readonly FileSource _textFile;
    private IViewManagerService? _viewManagerService;

    public FileSourceModel(FileSource textFile)
    {
        _textFile = textFile;
    }

    public FileSource TextFile => _textFile;

    #region functions

    private IViewManagerService ViewManager => _viewManagerService ??= ZoneManager.ZoneApplication.Current.Services.Locate<IViewManagerService>();

    #endregion
}
