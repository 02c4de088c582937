/*
 * Acts as the root of an operation definition: it receives value and container change reports from
 * its elements through IOperationDefinitionRoot, turns them into OperationChange events, and keeps
 * a cached IsExecutable flag. IsExecutable calls CanExecute on first read and stores the answer.
 * Value changes and container changes clear that cache and raise PropertyChanged for IsExecutable,
 * but only if a value was cached, so the next read asks CanExecute again. The root's own property
 * changes go through the same interface methods as changes from its elements.
 */
using WelmeLio.Core.Common;
using WelmeLio.Core.Collections.Constant;
using System;
using DataTools.Engine.Operation.Executor;
using DataTools.Engine.Operation.Executor.Shared;
using DataTools.Engine.Operation.Interface;
using System.Collections.Generic;
using System.Xml.Serialization;
using DataTools.Engine.Operation.Events;
using DataTools.Engine.Helper;

namespace DataTools.Engine.Operation.Definition.Shared;

public abstract class OperationDefinition_Base : NotificationObject, ICloneable, IOperationDefinitionRoot
{
    /// <summary>
    /// Null means not yet computed or cleared by a change; true or false is the last CanExecute
    /// result.
    /// </summary>
    private bool? _isExecutable;
    private string _strName = string.Empty;

    #region Constructors

    protected OperationDefinition_Base()
    {
    }

    protected OperationDefinition_Base(OperationDefinition_Base ruleCopy)
    {
        _strName = ruleCopy._strName;
    }

    [XmlIgnore]
    public abstract string TypeName { get; }

    [XmlIgnore]
    public IOperationDefinitionElement? Parent => null;

    public string Name
    {
        get
        {
            // An empty name is replaced by a generated one and stored, so it stays fixed; setting
            // Name to empty makes the next read generate it again.
            if (string.IsNullOrEmpty(_strName))
            {
                _strName = MakeNewRuleName();
            }
            return _strName;
        }
        set => this.SetAndNotifyChanging(ref _strName, value, nameof(Name), NotifyBeforeChange, NotifyAfterChange);
    }

    [XmlIgnore]
    public bool IsExecutable
    {
        get
        {
            // CanExecute runs only when nothing is cached, and its result is then kept until a
            // refresh clears it.
            _isExecutable ??= CanExecute();
            return _isExecutable.GetValueOrDefault();
        }
    }
    #endregion //Constructors

    #region ICloneable Methods

    public abstract object Clone();

    #endregion //ICloneable Methods

    #region IOperationDefinitionRoot Methods

    void IOperationDefinitionRoot.OnValueChanging(IOperationDefinitionElement sender, string propertyName, object? value)
    {
        OnOperationChange(OperationChangeAction.Changing, sender, propertyName);
    }

    void IOperationDefinitionRoot.OnValueChanged(IOperationDefinitionElement sender, string propertyName)
    {
        OnOperationChange(OperationChangeAction.Changed, sender, propertyName);
        // Any value change, on the root or on an element, may affect CanExecute, so the cache is
        // cleared after the event.
        RefreshExecutable();
    }

    void IOperationDefinitionRoot.OnContainerChange(IOperationDefinitionContainer sender, CollectionChangeAction changeAction, int intPosition)
    {
        switch (changeAction)
        {
            // Only Add and RemoveAt raise an event here; other actions, such as Remove, Clear and
            // ResetAll, only refresh the executable state.
            case CollectionChangeAction.Add:
                OnOperationChange(OperationChangeAction.Added, sender, sender[intPosition]);
                break;
            case CollectionChangeAction.RemoveAt:
                // The removed element is no longer at that position, so the event carries no
                // element.
                OnOperationChange(OperationChangeAction.Removed, sender, null);
                break;
        }

        RefreshExecutable();
    }

    void IOperationDefinitionRoot.OnContainerChange(IOperationDefinitionContainer sender, CollectionChangeAction changeAction, int intPosition, int intOtherIndex)
    {
        if (changeAction == CollectionChangeAction.Move)
        {
            // The event carries the element at the second index; other actions with two indexes
            // only refresh.
            OnOperationChange(OperationChangeAction.Moved, sender, sender[intOtherIndex]);
        }

        RefreshExecutable();
    }
    #endregion //IOperationDefinitionRoot Methods

    #region IOperationDefinitionElement Methods

    public abstract bool CanExecute();

    public abstract OperationExecutor_Base CreateOperation(OperationContext operationContext);
    #endregion IOperationDefinitionElement Methods

    #region Events

    private event OperationChangeEventDelegate? _evntOperationChange;
    public event OperationChangeEventDelegate OperationChange
    {
        add => _evntOperationChange += value;
        remove => _evntOperationChange -= value;
    }

    protected virtual void OnOperationChange(OperationChangeAction changeAction, IOperationDefinitionElement? jobElement, string? propertyName)
    {
        // The container in the event is taken from the element itself, alongside the property
        // name.
        _evntOperationChange?.Invoke(this, new OperationChangeEventArgs(changeAction, jobElement.GetContainer(), jobElement, propertyName));
    }

    protected virtual void OnOperationChange(OperationChangeAction changeAction, IOperationDefinitionContainer? jobContainer, IOperationDefinitionElement? jobRule)
    {
        _evntOperationChange?.Invoke(this, new OperationChangeEventArgs(changeAction, jobContainer, jobRule));
    }
    #endregion //Events

    #region IOperationDefinitionRoot Methods

    /// <summary>
    /// Does the same as the protected RefreshExecutable below; this version lets elements clear the
    /// cache through the root interface.
    /// </summary>
    void IOperationDefinitionRoot.RefreshExecutable()
    {
        // If IsExecutable was never read, there is nothing to clear and no listener has a value to
        // update, so no notification is sent.
        if (_isExecutable.HasValue)
        {
            _isExecutable = null;
            RaisePropertyChanged(nameof(IsExecutable));
        }
    }

    protected void RefreshExecutable()
    {
        if (_isExecutable.HasValue)
        {
            _isExecutable = null;
            RaisePropertyChanged(nameof(IsExecutable));
        }
    }
    #endregion //IOperationDefinitionRoot Methods

    #region Overrides

    /// <summary>
    /// The default name is the shape's TypeName, or empty if that is null.
    /// </summary>
    protected virtual string MakeNewRuleName() => TypeName ?? "";

    /// <summary>
    /// Changes to the root's own properties, such as Name, raise the same Changing and Changed
    /// events as element changes and also clear the executable cache.
    /// </summary>
    protected virtual void NotifyBeforeChange(string propertyName, object? oldValue)
    {
        ((IOperationDefinitionRoot)this).OnValueChanging(this, propertyName, oldValue);
    }

    protected virtual void NotifyAfterChange(string propertyName, object? newValue)
    {
        ((IOperationDefinitionRoot)this).OnValueChanged(this, propertyName);
    }
    #endregion //Overrides
}
