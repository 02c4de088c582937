/*
 * Provides the nodes at the end of an activity path. The base class holds the panel that
 * NavigatorViewActivities passes in. Each subclass's Navigate takes the final name as a rule code
 * and stores it in CurrentRuleCode when the panel is the model type that subclass expects. Every
 * Navigate and Peek here returns null, so these nodes always end the path.
 */
namespace DataEdit.WPFGUI.Navigator
{
    using DataApp.Shared.Engine.Navigation.Interface;
    using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
    using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.ActivityDirect;

    /// <summary>
    /// Base node for an activity panel.
    /// </summary>
    public abstract class NavigatorActivity : INavigateNode
    {
        /// <summary>The activity panel.</summary>
        private readonly IActivityPanel _activityPanel;

        public abstract INavigateNode Navigate(string name, bool lastNode);

        public abstract INavigateNode Peek(string name);

        /// <summary>
        /// The panel is the view's PanelCurrent, read by NavigatorViewActivities right after it
        /// showed the panel.
        /// </summary>
        protected NavigatorActivity(IActivityPanel activityPanel)
        {
            _activityPanel = activityPanel;
        }

        public IActivityPanel ActivityPanel => _activityPanel;
    }

    /// <summary>
    /// Node for the cell tools activity panel.
    /// </summary>
    public class NavigatorActivityCellTools : NavigatorActivity
    {
        internal NavigatorActivityCellTools(IActivityPanel activityPanel)
            : base(activityPanel)
        {
        }

        public override INavigateNode Navigate(string name, bool lastNode)
        {
            // The "as" cast yields null when the panel is a different model type, and the name is
            // then dropped without an error.
            var panel = ActivityPanel as PanelActivityToolsCellModel;
            if (panel != null)
            {
                // The name is stored exactly as given, not lowercased like the names matched
                // higher up the path.
                panel.CurrentRuleCode = name;
            }

            return null;
        }

        public override INavigateNode Peek(string name)
        {
            return null;
        }
    }

    /// <summary>
    /// Node for the column tools activity panel.
    /// </summary>
    public class NavigatorActivityColumnTools : NavigatorActivity
    {
        internal NavigatorActivityColumnTools(IActivityPanel activityPanel)
            : base(activityPanel)
        {
        }

        public override INavigateNode Navigate(string name, bool lastNode)
        {
            // The same cast-then-assign pattern applies, here for the column tools model.
            var panel = ActivityPanel as PanelActivityToolsColumnModel;
            if (panel != null)
            {
                panel.CurrentRuleCode = name;
            }

            return null;
        }

        public override INavigateNode Peek(string name)
        {
            return null;
        }
    }

    /// <summary>
    /// Node for the row tools activity panel.
    /// </summary>
    public class NavigatorActivityRowTools : NavigatorActivity
    {
        internal NavigatorActivityRowTools(IActivityPanel activityPanel)
            : base(activityPanel)
        {
        }

        public override INavigateNode Navigate(string name, bool lastNode)
        {
            // The same pattern applies for the row tools model.
            var panel = ActivityPanel as PanelActivityToolsRowModel;
            if (panel != null)
            {
                panel.CurrentRuleCode = name;
            }

            return null;
        }

        public override INavigateNode Peek(string name)
        {
            return null;
        }
    }

    /// <summary>
    /// Node for the search activity panel.
    /// </summary>
    public class NavigatorActivitySearch : NavigatorActivity
    {
        internal NavigatorActivitySearch(IActivityPanel activityPanel)
            : base(activityPanel)
        {
        }

        public override INavigateNode Navigate(string name, bool lastNode)
        {
            // NavigatorViewActivities also sends Replace panels here, so a Replace panel's rule
            // code is set only if it is a PanelActivitySearchModel.
            var panel = ActivityPanel as PanelActivitySearchModel;
            if (panel != null)
            {
                panel.CurrentRuleCode = name;
            }

            return null;
        }

        public override INavigateNode Peek(string name)
        {
            return null;
        }
    }

    /// <summary>
    /// Node for the toolbox activity panel.
    /// </summary>
    public class NavigatorActivityToolbox : NavigatorActivity
    {
        internal NavigatorActivityToolbox(IActivityPanel activityPanel)
            : base(activityPanel)
        {
        }

        public override INavigateNode Navigate(string name, bool lastNode)
        {
            // The toolbox model receives the rule code in the same way.
            var panel = ActivityPanel as PanelActivityToolboxModel;
            if (panel != null)
            {
                panel.CurrentRuleCode = name;
            }

            return null;
        }

        /// <summary>
        /// Peek returns null here, as it does for every activity node, so nothing below an activity
        /// panel can be probed.
        /// </summary>
        public override INavigateNode Peek(string name)
        {
            return null;
        }
    }
}
