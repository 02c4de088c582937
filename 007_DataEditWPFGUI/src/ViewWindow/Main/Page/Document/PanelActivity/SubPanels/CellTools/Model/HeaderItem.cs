/*
 * A header name/value pair that raises property notifications and, when either value actually
 * changes, increments the change count of the HeaderItemCollection that owns it. That collection
 * sets and clears Owner as the item joins or leaves it.
 */
using WelmeLio.Core.Common;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.SubPanels.CellTools.Model;

public class HeaderItem : NotificationObject
{
    private HeaderItemCollection _owner;
    private string _headerName;
    private string _headerValue;

    public HeaderItem()
    {
        _headerName = string.Empty;
        _headerValue = string.Empty;
    }

    public string HeaderName
    {
        get => _headerName;
        set
        {
            // The count is bumped only when SetAndNotify reports a change. An item with no owner
            // counts nothing.
            if (SetAndNotify(ref _headerName, value, nameof(HeaderName)))
            {
                _owner?._IncChangeCount();
            }
        }
    }

    public string HeaderValue
    {
        get => _headerValue;
        set
        {
            if (SetAndNotify(ref _headerValue, value, nameof(HeaderValue)))
            {
                _owner?._IncChangeCount();
            }
        }
    }

    public HeaderItemCollection Owner { get => _owner; internal set => _owner = value; }

    /// <summary>
    /// Both name and value must be non-empty. One empty field makes the pair invalid.
    /// </summary>
    public bool IsValid()
    {
        return !string.IsNullOrEmpty(_headerName) && !string.IsNullOrEmpty(_headerValue);
    }

    internal void FireChanged()
    {
    }
}
