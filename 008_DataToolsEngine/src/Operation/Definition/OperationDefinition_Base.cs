/*
 * Base for operation definitions. It holds the name, caches whether the definition can run, and
 * acts as the root that child elements report their changes to. Changes from child elements arrive
 * through the IOperationDefinitionRoot methods, which raise OperationChange events and clear the
 * cached executable flag so that CanExecute is evaluated again on the next read. The definition's
 * own property changes are sent through NotifyBeforeChange and NotifyAfterChange into those same
 * root methods, with this object as sender, so every change follows one path. Subclasses provide
 * TypeName, CanExecute, Clone and the executor factory.
 */
using DataTools.Engine.Helper;
using DataTools.Engine.Operation.Events;
using DataTools.Engine.Operation.Executor;
using DataTools.Engine.Operation.Interface; 
using WelmeLio.Core.Collections.Events;
using WelmeLio.Core.Common;
using System;
using System.Xml.Serialization;

namespace DataTools.Engine.Operation.Definition
{
    public abstract class OperationDefinition_Base : NotificationObject, ICloneable, IOperationDefinitionRoot, IOperationDefinitionElement
    {
        /// <summary>
        /// Null means not yet computed; IsExecutable fills it in and RefreshExecutable clears it.
        /// </summary>
        private bool? _isExecutable = null;
        private string _strName;

        protected OperationDefinition_Base()
        {
            _strName = string.Empty;
        }

        /// <summary>
        /// Copies only the name; the cached executable state stays null, so the copy evaluates
        /// CanExecute on its own.
        /// </summary>
        protected OperationDefinition_Base(OperationDefinition_Base ruleCopy)
        {
            _strName = ruleCopy._strName;
        }


        [XmlIgnore]
        public IOperationDefinitionElement Parent
        {
            // A null parent marks this object as the top of the element tree.
            get { return null; }
        }
        
        public string Name
        {
            get
            {
                // An empty name is replaced by a default and stored, so the getter has a side
                // effect. For example, a repair definition with no name reads as "Repair CSV File"
                // from then on.
                if (string.IsNullOrEmpty(_strName))
                    _strName = MakeNewRuleName();
                return _strName;
            }
            set
            {
                // Passes both callbacks, so renaming raises a Changing and then a Changed
                // operation event, and the Changed event clears the executable cache.
                SetAndNotifyChanging(ref _strName, value, nameof(Name), NotifyBeforeChange, NotifyAfterChange);
            }
        }

        [XmlIgnore]
        public abstract string TypeName { get; }

        [XmlIgnore]
        public bool IsExecutable
        {
            get
            {
                if (_isExecutable == null)
                {
                    // Computed once and reused until RefreshExecutable resets it.
                    _isExecutable = CanExecute();
                }

                return _isExecutable.Value;
            }
        }

        public abstract bool CanExecute();

        public abstract object Clone();

        public abstract OperationExecutor_Base CreateProcessor();

        #region IOperationDefinitionRoot

        void IOperationDefinitionRoot.OnValueChanging(IOperationDefinitionElement sender, string propertyName, object value)
        {
            OnOperationChange(OperationChangeAction.Changing, sender, propertyName);
        }

        void IOperationDefinitionRoot.OnValueChanged(IOperationDefinitionElement sender, string propertyName)
        {
            OnOperationChange(OperationChangeAction.Changed, sender, propertyName);
            RefreshExecutable();
        }

        void IOperationDefinitionRoot.OnContainerChange(IOperationDefinitionContainer sender, CollectionChangeAction changeAction, int intPosition)
        {
            // Insert reports the element now found at the new position. RemoveAt reports a null
            // element because the item is gone. Other actions raise no event, but the cache is
            // still refreshed.
            switch (changeAction)
            {
                case CollectionChangeAction.Insert:
                    OnOperationChange(OperationChangeAction.Added, sender, sender[intPosition]);
                    break;
                case CollectionChangeAction.RemoveAt:
                    OnOperationChange(OperationChangeAction.Removed, sender, (IOperationDefinitionElement)null);
                    break;
            }
            RefreshExecutable();
        }

        void IOperationDefinitionRoot.OnContainerChange(IOperationDefinitionContainer sender, CollectionChangeAction changeAction, int intPosition, int intOtherIndex)
        {
            // Only Set is reported, as a move, using the element found at the other index.
            if (changeAction == CollectionChangeAction.Set)
            {
                OnOperationChange(OperationChangeAction.Moved, sender, sender[intOtherIndex]);
            }
            RefreshExecutable();
        }

        #endregion

        #region Events

        public event OperationChangeEventDelegate OperationChange;

        protected virtual void OnOperationChange(OperationChangeAction changeAction, IOperationDefinitionElement jobElement, string propertyName)
        {
            // The sender is always this root definition; the changed element and its container
            // travel in the event arguments.
            if (OperationChange != null)
                OperationChange(this, new OperationChangeEventArgs(changeAction, jobElement.GetContainer(), jobElement, propertyName));
        }

        protected virtual void OnOperationChange(OperationChangeAction changeAction, IOperationDefinitionContainer jobContainer, IOperationDefinitionElement jobRule)
        {
            if (OperationChange != null)
                OperationChange(this, new OperationChangeEventArgs(changeAction, jobContainer, jobRule));
        }

        #endregion
        
        protected void RefreshExecutable()
        {
            // PropertyChanged is raised only when a value was cached, so several changes in a row
            // before the next read notify just once.
            if (_isExecutable != null)
            {
                _isExecutable = null;
                RaisePropertyChanged(nameof(IsExecutable));
            }
        }

        protected virtual string MakeNewRuleName()
        {
            // A null TypeName gives an empty default name instead of null.
            return TypeName ?? "";
        }

        /// <summary>
        /// Routes the definition's own changes through the root interface, so that they produce the
        /// same events as changes from child elements.
        /// </summary>
        protected virtual void NotifyBeforeChange(string propertyName, object oldValue)
        {
            ((IOperationDefinitionRoot)this).OnValueChanging(this, propertyName, oldValue);
        }

        protected virtual void NotifyAfterChange(string propertyName, object newValue)
        {
            ((IOperationDefinitionRoot)this).OnValueChanged(this, propertyName);
        }
    }
}
