/*
 * Keeps column view records in an indexed collection and keeps each record's owner back-reference
 * up to date as items are added, removed, cleared or loaded. FindItem scans in order, and
 * ResetChanges exposes the base change-counter reset to this assembly.
 */
using WelmeLio.Core.Collections.Constant;
using WelmeLio.Core.Collections.List.Indexed;
using System;

namespace DataEdit.Engine.Document.DocumentViewRecord.ViewLayout.Model
{
    /// <summary>
    /// ColumnViewRecord Collection to coordinate all rules
    /// </summary>
    public class ColumnViewRecordCollection
            : SyncableIndexed<ColumnViewRecord>
    {
        public ColumnViewRecordCollection()
        {
        }

        /// <summary>
        /// Returns the first record, in collection order, for which funcMatch is true, or null when
        /// none matches.
        /// </summary>
        public ColumnViewRecord? FindItem(Func<ColumnViewRecord,bool> funcMatch)
        {
            foreach(ColumnViewRecord ittr in this)
            {
                if(funcMatch(ittr))
                {
                    return ittr;
                }
            }
            return null;
        }

        protected override void OnCollectionChanged(CollectionChangeAction changeAction, int intIndex)
        {
            switch (changeAction)
            {
                // Add and Remove change only the record at intIndex; Clear and Load walk whatever
                // the collection enumerates when it is notified.
                case CollectionChangeAction.Add:
                    {
                        this[intIndex].SetOwner(this);
                        break;
                    }

                case CollectionChangeAction.Remove:
                    {
                        this[intIndex].SetOwner(null);
                        break;
                    }
                case CollectionChangeAction.Clear:
                    {
                        foreach (ColumnViewRecord record in this)
                        {
                            record.SetOwner(null);
                        }
                        break;
                    }
                case CollectionChangeAction.Load:
                    {
                        foreach (ColumnViewRecord record in this)
                        {
                            record.SetOwner(this);
                        }
                        break;
                    }
            }
            // Owners are updated before the base handler is called.
            base.OnCollectionChanged(changeAction, intIndex);
        }
        protected override void OnCollectionChanged(CollectionChangeAction changeAction, int intIndex, int intOtherIndex)
        {
            // Changes that involve two indexes are only forwarded to the base; owners are left as
            // they are.
            base.OnCollectionChanged(changeAction, intIndex, intOtherIndex);
        }

        internal int ResetChanges()
        {
            return base.ChangeCountReset();
        }
    }
}
