/*
 * Base for the schema editor's panel models: a notifying title plus two helpers that move values
 * between one panel field and many selected items. Properties are reached by name through a setter
 * built by GetPropertySetter.
 */
using System.Collections.Generic;
using System.Linq;
using WelmeLio.Core.Common;
using WelmeLio.Core.Extensions;

namespace DataEdit.WPFGUI.ViewWindow.SchemaEdit.View
{
    public class Schema_BaseModel
    :   NotificationObject
    {
        #region Data Members

        private string                  _strPanelTitle;

        #endregion

        #region Constructors

        public Schema_BaseModel ()
        {
        }

        #endregion

        #region Properties

        public string                   Title {
            get { return _strPanelTitle; }
            protected set { SetAndNotify(ref _strPanelTitle, value); }
            }

        #endregion       

        #region Methods

        /// <summary>
        /// Collapses the items' values into one field: with no values the field is left as it is,
        /// equal values set that value, and differing values set multiValue. E.g. names {"A","A"}
        /// give "A", while {"A","B"} give multiValue. Equality is the HashSet's default comparer.
        /// </summary>
        protected void              UpdateMultiField<T, TProperty>(T container, string propertyName, IEnumerable<TProperty> values, TProperty multiValue)
            {
            var set = new HashSet<TProperty>(values);

            if (set.Count == 0)
                return;

            var setter              = propertyName.GetPropertySetter<T, TProperty>(); 

            if (set.Count == 1)
                setter(container, set.First());
            else if (set.Count > 1)
                setter(container, multiValue);
            
            }

        /// <summary>
        /// Writes the same value to the named property of every container, in enumeration order.
        /// </summary>
        protected void              UpdateMultiFieldSource<T, TProperty>(IEnumerable<T> containers, string propertyName, TProperty value)
            {
            var setter              = propertyName.GetPropertySetter<T, TProperty>(); 

            foreach (var container in containers)
                setter(container, value); 
            }

        #endregion
        }
    }
