/*
 * Provides the shared base for the editor's panel models: a bindable Title and two helpers that
 * move values between a panel property and many items by property name, so one panel can edit
 * several columns at once.
 */
namespace DataEdit.WPFGUI.ViewWindow.ViewLayoutEdit.View
{
    using WelmeLio.Core.Common;
    using WelmeLio.Core.Extensions;
    using System.Collections.Generic;
    using System.Linq;

    public class ViewLayout_BaseModel : NotificationObject
    {
        #region Fields

        private string _strPanelTitle;

        #endregion Fields

        #region Constructors

        public ViewLayout_BaseModel()
        {
        }

        #endregion Constructors

        #region Properties

        public string Title
        {
            get { return _strPanelTitle; }
            protected set { SetAndNotify(ref _strPanelTitle, value); }
        }

        #endregion Properties

        #region Methods
        /// <summary>
        /// Collapses the items' values into one panel value. No values leave the panel unchanged, a
        /// single distinct value is copied, and several distinct values set multiValue; for
        /// example, widths 100,100 give 100, while 100,200 give the placeholder. propertyName must
        /// name a settable TProperty property of T.
        /// </summary>
        protected void UpdateMultiField<T, TProperty>(T container, string propertyName, IEnumerable<TProperty> values, TProperty multiValue)
        {
            var distinct = new HashSet<TProperty>(values);

            if (distinct.Count == 0)
                return;

            var setter = LamdaExtensions.GetPropertySetter<T, TProperty>(propertyName);

            if (distinct.Count == 1)
                setter(container, distinct.First());
            if (distinct.Count > 1)
                setter(container, multiValue);
        }
        /// <summary>
        /// Writes the same value into the named property of every container; containers must not be
        /// null.
        /// </summary>
        protected void UpdateMultiFieldSource<T, TProperty>(IEnumerable<T> containers, string propertyName, TProperty value)
        {
            var setter = LamdaExtensions.GetPropertySetter<T, TProperty>(propertyName);

            foreach (var container in containers)
                setter(container, value);
        }

        #endregion Methods
    }
}
