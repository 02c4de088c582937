/*
 * Defines a pairing of one left column with one right column, and the ordered collection that
 * holds such pairings for a definition. The collection makes itself the owner of each pairing when
 * it is added and clears the owner when it is removed. It reports every change to the root element
 * of the definition it belongs to before the base class handles it. Explicit interface members
 * expose it as a general definition container, and MakeLeftIDs and MakeRightIDs turn the complete
 * pairings into sets of column IDs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataTools.Engine.Helper;
using DataTools.Engine.Operation.Interface;

namespace DataTools.Engine.Operation.Definition.Shared
{
    /// <summary>
    /// A pairing can execute only when both columns are set; either side may be null while it is
    /// being edited.
    /// </summary>
    public class ColumnMap : OperationElement_Base
    {
        private ColumnRef _columnLeft;
        private ColumnRef _columnRight;

        public ColumnMap()
        {
        }

        internal ColumnMap(ColumnMap ruleCopy)
        {
            // The copy takes the same column values through the getters without calling Clone on
            // them, and it sets no owner itself.
            _columnLeft = ruleCopy.ColumnLeft;
            _columnRight = ruleCopy.ColumnRight;
        }

        public ColumnRef ColumnLeft
        {
            get { return _columnLeft; }
            // The property name is passed as a literal string, so renaming the property means
            // changing this string too.
            set { this.SetAndNotifyChanging(ref _columnLeft, value, "ColumnLeft", NotifyBeforeChange, NotifyAfterChange); }
        }

        public ColumnRef ColumnRight
        {
            get { return _columnRight; }
            set { this.SetAndNotifyChanging(ref _columnRight, value, "ColumnRight", NotifyBeforeChange, NotifyAfterChange); }
        }

        public override bool CanExecute()
        {
            return ColumnLeft != null && ColumnRight != null;
        }

        public override object Clone()
        {
            return new ColumnMap(this);
        }
    }

    public class ColumnMapCollection : WelmeLio.Core.Collections.List.Indexed.SyncableIndexedNotify<ColumnMap>, IOperationDefinitionContainer, IOperationDefinitionElement
    {
        /// <summary>
        /// The element this collection belongs to; it serves as Parent and as the starting point
        /// for finding the root that receives change reports.
        /// </summary>
        private readonly IOperationDefinitionElement _ruleElement;

        internal ColumnMapCollection(IOperationDefinitionElement ruleElement)
        {
            _ruleElement = ruleElement;
        }

        /// <summary>
        /// Each pairing of the copy argument is copied into the new collection, in order.
        /// </summary>
        internal ColumnMapCollection(IOperationDefinitionElement ruleElement, ColumnMapCollection rowsCopy)
        {
            _ruleElement = ruleElement;
            // Inserting at Count appends, which keeps the source order. Each inserted pairing is a
            // new object, so the source collection's pairings stay where they are.
            foreach (ColumnMap map in rowsCopy)
                Insert(Count, new ColumnMap(map));
        }

        IOperationDefinitionElement IOperationDefinitionElement.Parent { get { return _ruleElement; } }

        int IOperationDefinitionContainer.Count
        {
            get { return Count; }
        }

        IOperationDefinitionElement IOperationDefinitionContainer.this[int index]
        {
            get { return this[index]; }
        }

        int IOperationDefinitionContainer.IndexOf(IOperationDefinitionElement ruleBase)
        {
            // Anything other than a ColumnMap cannot be in this collection, so -1 is returned for
            // it.
            if (ruleBase is ColumnMap rule) return IndexOf(rule);
            return -1;
        }

        void IOperationDefinitionContainer.Insert(int index, IOperationDefinitionElement ruleBase)
        {
            // An element of another type is ignored without error, and Count stays unchanged.
            if (ruleBase is ColumnMap rule) Insert(index, rule);
        }

        void IOperationDefinitionContainer.RemoveAt(int index)
        {
            RemoveAt(index);
        }

        void IOperationDefinitionContainer.MoveItem(int index, int offset)
        {
            MoveItem(index, offset);
        }

        public HashSet<uint> MakeLeftIDs()
        {
            // Only complete pairings contribute, and the set drops repeats. For example, pairings
            // (5,7), (5,9) and (6,null) give {5} here.
            return new HashSet<uint>(this.Where(map => map.ColumnLeft != null && map.ColumnRight != null).Select(map => map.ColumnLeft.ID));
        }

        public HashSet<uint> MakeRightIDs()
        {
            // Same filter as MakeLeftIDs, so for the pairings (5,7), (5,9) and (6,null) the result
            // is {7,9}.
            return new HashSet<uint>(this.Where(map => map.ColumnLeft != null && map.ColumnRight != null).Select(map => map.ColumnRight.ID));
        }        /// <summary>
        /// This method is called when the <see cref="T:WelmeLio.Core.Collections.Constant.CollectionChangeAction"/> occurs within the collection.
        /// </summary>
        /// <param name="changeAction">The <see cref="T:WelmeLio.Core.Collections.Constant.CollectionChangeAction"/> that is occurring.</param><param name="intIndex">The index of the item <see cref="T:WelmeLio.Core.Collections.Constant.CollectionChangeAction"/> action being executed.</param>
        protected override void OnCollectionChanged(WelmeLio.Core.Collections.Constant.CollectionChangeAction changeAction, int intIndex)
        {
            switch (changeAction)
            {
                case WelmeLio.Core.Collections.Constant.CollectionChangeAction.Add:
                    // The item is read at intIndex, so on Remove it must still be at that index
                    // when this runs. Added items get this collection as owner, and removed items
                    // have their owner set to null.
                    this[intIndex].SetOwner(this);
                    break;
                case WelmeLio.Core.Collections.Constant.CollectionChangeAction.Remove:
                    this[intIndex].SetOwner(null);
                    break;
            }

            // The ?. skips the report when no root element is found, and the root hears of the
            // change before the base handlers run.
            _ruleElement.GetRootElement()?.OnContainerChange(this, changeAction, intIndex);
            base.OnCollectionChanged(changeAction, intIndex);
        }

        /// <summary>
        /// This method is called when the <see cref="T:WelmeLio.Core.Collections.Constant.CollectionChangeAction"/> occurs within the collection.
        /// </summary>
        /// <param name="changeAction">The <see cref="T:WelmeLio.Core.Collections.Constant.CollectionChangeAction"/> occurring.</param><param name="intIndex">The base index of the item.</param><param name="intOtherIndex">The secondary index of the item.</param>
        protected override void OnCollectionChanged(WelmeLio.Core.Collections.Constant.CollectionChangeAction changeAction, int intIndex, int intOtherIndex)
        {
            // This two-index overload changes no owners. It only forwards the report to the root
            // and then to the base class.
            _ruleElement.GetRootElement()?.OnContainerChange(this, changeAction, intIndex, intOtherIndex);
            base.OnCollectionChanged(changeAction, intIndex, intOtherIndex);
        }
    }
}
