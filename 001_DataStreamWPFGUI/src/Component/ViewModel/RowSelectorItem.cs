/*
 * Change-notifying list item that copies a row selector's ID and name when it is built. A selector
 * with a null ID gets Guid.Empty, and later changes to the selector do not reach this item.
 */
using System;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Shared;
using WelmeLio.Core.Common;

namespace DataStream.WPFGUI.Component.ViewModel;

/////////////////////////////////////////////////////////////////////////

public class RowSelectorItem : NotificationObject
{
    private Guid _selectorID;
    private string _selectorName;

    public RowSelectorItem(RuleSelectionRow_Base rowSelector)
    {
        _selectorID = rowSelector.ID.GetValueOrDefault();
        _selectorName = rowSelector.Name;
    }

    public Guid SelectorID 
    { 
        get => _selectorID;
        set => SetAndNotify(ref _selectorID, value);   
    }

    public string SelectorName 
    { 
        get => _selectorName;
        set => SetAndNotify(ref _selectorName, value);   
    }
}
