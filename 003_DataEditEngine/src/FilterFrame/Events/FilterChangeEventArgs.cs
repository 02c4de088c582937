using DataEdit.Engine.FilterFrame.Constant;
using DataEdit.Engine.FilterFrame.Filters.Interface;

namespace DataEdit.Engine.FilterFrame.Events
{
    /// <summary>
    /// Filter change event args that provide the change action type and changing filter rule.
    /// </summary>
    public class FilterChangeEventArgs
    {
        #region Fields...

        private readonly FilterChangeAction _changeAction;
        private readonly IFilterContainer _filterContainer;
        private readonly IFilterElement _filterRule;
        private readonly object _changeDetail;

        #endregion //Fields...

        #region Constructors...

        public FilterChangeEventArgs(FilterChangeAction changeAction, IFilterContainer filterContainer, IFilterElement filterRule)
        {
            _changeAction = changeAction;
            _filterContainer = filterContainer;
            _filterRule = filterRule;
        }

        /// <summary>
        /// The change detail is optional and stays null when the shorter constructor is used.
        /// </summary>
        public FilterChangeEventArgs(FilterChangeAction changeAction, IFilterContainer filterContainer, IFilterElement filterRule, object changeDetail)
        {
            _changeAction = changeAction;
            _filterContainer = filterContainer;
            _filterRule = filterRule;
            _changeDetail = changeDetail;
        }

        #endregion //Constructors...

        #region Properties...

        /// <summary>
        /// Action help by closing arguments
        /// </summary>
        public FilterChangeAction Action => _changeAction;

        /// <summary>
        /// Filter rule element for the change
        /// </summary>
        public IFilterElement Item => _filterRule;

        /// <summary>
        /// Owner container for the filter being changed
        /// </summary>
        public IFilterContainer Container => _filterContainer;

        /// <summary>
        /// Change detail
        /// </summary>
        public object ChangeDetail => _changeDetail;

        #endregion//Properties...
    }
}
