/*
 * Serves as the base for definition elements below the root. It holds the parent link and forwards
 * value-change notifications to the root found from that parent, if there is one. The parent is
 * set at construction, copied by the copy constructor, or replaced through SetOwner when a
 * collection takes or drops the element.
 */
using WelmeLio.Core.Common;
using System;
using DataTools.Engine.Operation.Interface;
using System.Xml.Serialization;
using DataTools.Engine.Helper;

namespace DataTools.Engine.Operation.Definition.Shared;

public abstract class OperationElement_Base : NotificationObject, ICloneable, IOperationDefinitionElement
{
    #region Fields

    /// <summary>
    /// The parent element; it is the start of the walk that finds the root definition.
    /// </summary>
    private IOperationDefinitionElement? _ruleElement;
    #endregion //Fields

    #region Constructors

    protected OperationElement_Base() => _ruleElement = null;

    protected OperationElement_Base(IOperationDefinitionElement ruleElement) => _ruleElement = ruleElement;

    protected OperationElement_Base(OperationElement_Base ruleCopy) => _ruleElement = ruleCopy._ruleElement;

    [XmlIgnore]
    public IOperationDefinitionElement? Parent => _ruleElement;
    #endregion //Constructors

    #region Methods

    /// <summary>
    /// Called by owning collections as items are added, removed or reset, so the root an element
    /// reports to follows its current collection.
    /// </summary>
    internal void SetOwner(IOperationDefinitionElement ruleElement) => _ruleElement = ruleElement;
    #endregion //Methods

    #region Overrides

    protected virtual void NotifyBeforeChange(string propertyName, object? oldValue)
    {
        // The root is looked up from the parent, not from this element; with no root found,
        // nothing is reported.
        _ruleElement.GetRootElement()?.OnValueChanging(this, propertyName, oldValue);
    }

    protected virtual void NotifyAfterChange(string propertyName, object? newValue)
    {
        _ruleElement.GetRootElement()?.OnValueChanged(this, propertyName);
    }

    protected void RefreshExecutable()
    {
        // Lets subclasses clear the root's cached IsExecutable after changes that affect
        // CanExecute.
        this.GetRootElement()?.RefreshExecutable();
    }
    #endregion //Overrides

    public abstract object Clone();

    public abstract bool CanExecute();
}
