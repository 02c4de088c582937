/*
 * Base view model for data-edit windows: it calls InDesignMode on construction and again before
 * base disposal, and it passes registry add and remove notifications straight to the base class.
 */
using WelmeLio.ApplicationCore.WPF.ViewModel;

namespace DataEdit.WPFGUI.Model;

public abstract class DataEditWindowViewModel : BaseWindowViewModel
{
    protected DataEditWindowViewModel() => InDesignMode();

    protected override void DisposeObject()
    {
        InDesignMode();
        base.DisposeObject();
    }

    protected override void OnRegistryModelAdded(object viewModel)
    {
        base.OnRegistryModelAdded(viewModel);

    }

    protected override void OnRegistryModelRemoved(object viewModel)
    {
        base.OnRegistryModelRemoved(viewModel);

    }
}
