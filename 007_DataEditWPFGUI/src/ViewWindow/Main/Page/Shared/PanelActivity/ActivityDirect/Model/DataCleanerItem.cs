/*
 * Wraps a file path as a selectable item whose Model is that path. Name lazily yields the bare
 * file name, so "rules/trim.txt" gives "trim".
 */
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using System.IO;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.ActivityDirect.Model;

public class DataCleanerItem : ItemSelect<string>
{
    #region Private Members

    private string? _name;

    #endregion

    #region Constructor
    public DataCleanerItem(string fileName)
        : base(fileName)
    {
    }
    #endregion

    #region Public properties

    public string Name
    {
        get
        {
            // Computed on first read and cached; later reads reuse it.
            _name ??= Path.GetFileNameWithoutExtension(Model);

            return _name;
        }
    }

    public string FileName => Model;

    #endregion
}
