/*
 * Abstract base for the columns of a virtual view. Each column knows its position and its owning
 * collection, and ColumnVirtualCollection keeps both up to date. Subclasses supply ID, Name and
 * per-row values, and reach their view through GetTable.
 */
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using System;
using DataTools.Engine.MultiView.Tables;

namespace DataTools.Engine.MultiView
{
    public abstract class ColumnVirtual
    {
        /// <summary>
        /// Stays -1 until the column is placed in a collection.
        /// </summary>
        private int _columnIndex = -1;
        private ColumnVirtualCollection _parentCollection;

        public abstract uint ID { get; }
        public abstract string Name { get; }

        public abstract string GetValue(int rowIndex);

        protected ColumnVirtual()
        {
        }

        /// <summary>
        /// Takes nothing from columnCopy, so a copy starts with no parent and index -1 until it is
        /// added to a collection.
        /// </summary>
        protected ColumnVirtual(ColumnVirtual columnCopy)
        {
        }

        public ColumnVirtualCollection Parent => _parentCollection;
        public int Index { get => _columnIndex; internal set => _columnIndex = value; }

        internal void SetOwner(ColumnVirtualCollection parentCollection)
        {
            _parentCollection = parentCollection;
        }

        protected TTable GetTable<TTable>()
            where TTable : ViewVirtual
        {
            // Returns null when the column has no owner or when the owning view is not of type
            // TTable.
            return _parentCollection?.ViewOwner as TTable;
        }
    }
}
