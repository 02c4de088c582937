using DataEdit.Engine.FilterFrame.Compiled.Interface;
using DataEdit.Engine.FilterFrame.Filters.Interface;
using DataEdit.Engine.FilterFrame.Helper;
using WelmeLio.Core.Collections.List.Record.Interface;
using WelmeLio.Core.Common;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using System;
using System.Xml.Serialization;

namespace DataEdit.Engine.FilterFrame.Filters.Shared
{
    /// <summary>
    /// Base of every filter node. The ID is regenerated on copy, and the Parent, Index and Depth
    /// are managed by the owning collection.
    /// </summary>
    public abstract class Filter_Element : NotificationObject, IFilterElement, IEquatable<Filter_Element>, ICloneable
    {
        #region Fields...

        private readonly Guid _guidID;
        private IFilterElement _parentElement;
        private int? _index;
        private int? _depth;
        #endregion //Fields...

        #region Constructors...

        /// <summary>
        /// Default constructor
        /// </summary>
        protected Filter_Element()
        {
            _guidID = Guid.NewGuid();
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="filterCopy">Filter element to copy</param>
        protected Filter_Element(Filter_Element filterCopy)
        {
            // A copy never shares the source's ID; nothing else is copied at this level.
            _guidID = Guid.NewGuid();
        }
        #endregion //Constructors...

        #region Properties...

        /// <summary>
        /// ID value of element
        /// </summary>
        [XmlIgnore()]
        public Guid ID => _guidID;

        /// <summary>
        /// Parent filter that element belongs to
        /// </summary>
        [XmlIgnore()]
        public IFilterElement Parent => _parentElement;

        /// <summary>
        /// Index position of item
        /// </summary>
        [XmlIgnore()]
        public int? Index
        {
            get => _index;
            internal set
            {
                SetAndNotify(ref _index, value, nameof(Index));
            }
        }

        [XmlIgnore()]
        public int? Depth
        {
            get
            {
                // Depth is computed lazily and cached. It stays null while the element has no
                // parent, and SetOwner or ResetDepth clears the cache.
                if(!_depth.HasValue && _parentElement is not null)
                {
                    _depth = this.GetElementDepth();
                }

                return _depth;
            }
        }

        #endregion //Properties...

        #region Functions...

        /// <summary>
        /// Determines if the element has the provided column reference in it.
        /// </summary>
        /// <param name="column">Column to check</param>
        /// <returns>True if found otherwise false</returns>
        public abstract bool HasColumn(Column column);

        /// <summary>
        /// Resolves the column names to column references
        /// </summary>
        /// <param name="columns">Columns to resolve</param>
        /// <returns>True if resolved otherwise false</returns>
        public abstract bool ResolveColumn(IColumnCollection columns);

        /// <summary>
        /// Compiles filter for use at runtime
        /// </summary>
        /// <returns>Compiled filter</returns>
        public abstract IFilterCompiled Compile();

        /// <summary>
        /// Clones the filter element
        /// </summary>
        /// <returns>Element clone</returns>
        public abstract Filter_Element Clone();

        /// <summary>
        /// Equals method used to determine if two elements are considered equal
        /// </summary>
        /// <param name="other">Comparing to</param>
        /// <returns>True if equal otherwise false</returns>
        public abstract bool Equals(Filter_Element other);

        /// <summary>
        /// A change of owner invalidates the cached position and depth. This assigns the fields
        /// directly, so no Index change notification is raised.
        /// </summary>
        internal void SetOwner(IFilterElement ruleElement)
        {
            _parentElement = ruleElement;
            _index = default;
            _depth = default;
        }

        public virtual void UpdateIndices()
        {
            Index = default;
        }

        internal virtual void ResetDepth()
        {
            _depth = default;
        }

        protected void NotifyChanging(string propertyName, object oldValue)
        {
            // Changes are reported through the root element; an element that is not attached to a
            // tree reports nothing.
            this.GetRootElement()
                ?.OnValueChanging(this, propertyName, oldValue);
        }



        #endregion //Functions...

        #region ICloneable Support...

        /// <summary>
        /// ICloneable clone implementation
        /// </summary>
        /// <returns></returns>
        object ICloneable.Clone()
        {
            return Clone();
        }
        #endregion //ICloneable Support...

   

        /// <summary>
        /// Default hash code for all derived overrides.
        /// </summary>
        /// <returns>17</returns>
        public override int GetHashCode()
        {
            // Constant base so that derived hashes combine only their own fields. Elements are
            // equal by content, not by ID.
            return 17;
        }
    }
}
