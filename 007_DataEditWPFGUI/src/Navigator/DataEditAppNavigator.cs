/*
 * Resolves a navigation path one name at a time into actions on the main window model. Each node's
 * Navigate returns the child node for the next name, or null to end the path. The nodes at the end
 * of a path change the window itself: they switch a super panel, a document sub panel or a view's
 * activity panel. Peek resolves the same names without toggling any panel, and returns null when
 * the window has no pages, the document has no views, or the named activity panel is not the one
 * open. Names are matched case-insensitively through ToLower. Nodes near the root are built once
 * around the shared window model, while nodes under "documents/#" are rebuilt on each call from
 * whatever document and view are current at that moment.
 */
namespace DataEdit.WPFGUI.Navigator
{
    using System;
    using DataApp.Shared.Engine.Navigation.Interface;
    using DataEdit.WPFGUI.ViewWindow.Main;
    using DataEdit.WPFGUI.ViewWindow.Main.Model.Constants;
    using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
    using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;

    /// <summary>
    /// The main node, with child nodes.
    /// </summary>
    public class NavigatorApp : INavigateNode
    {
        /// <summary>The main window.</summary>
        private readonly WindowMainBaseModel _mainWindowModel;

        /// <summary>Child node for the Superpanels.</summary>
        private readonly NavigatorAppSuperPanels _navigatorSuperPanels;

        /// <summary>Child node for the Documents.</summary>
        private readonly NavigatorDocuments _navigatorDocuments;

        /// <summary>
        /// Both child nodes are created once here around the same window model, so repeated
        /// navigation returns the same instances.
        /// </summary>
        internal NavigatorApp(WindowMainBaseModel mainWindowModel)
        {
            _mainWindowModel = mainWindowModel;
            _navigatorSuperPanels = new NavigatorAppSuperPanels(mainWindowModel);
            _navigatorDocuments = new NavigatorDocuments(mainWindowModel);
        }

        public INavigateNode Navigate(string name, bool lastNode)
        {
            // ToLower makes the match case-insensitive, so "SuperPanels" and "superpanels" both
            // reach the super panel node.
            switch (name.ToLower())
            {
                case "superpanels":
                    return _navigatorSuperPanels;
                case "documents":
                    return _navigatorDocuments;
            }

            // Any other name ends the path with null.
            return null;
        }

        public INavigateNode Peek(string name)
        {
            switch (name.ToLower())
            {
                case "superpanels":
                    return _navigatorSuperPanels;
                case "documents":
                    // Unlike Navigate, Peek hides the documents node while the window has no
                    // pages: with PageCount 0, "documents" gives null.
                    return _mainWindowModel.PageCount > 0 ? _navigatorDocuments : null;
            }

            return null;
        }
    }

    /// <summary>
    /// Nodes one level down from the main node.
    /// </summary>
    public class NavigatorDocuments : INavigateNode
    {
        /// <summary>The main window.</summary>
        private readonly WindowMainBaseModel _mainWindowModel;

        /// <summary>Child node for the document panels.</summary>
        private readonly NavigatorDocumentSubPanels _navigatorDocumentPanels;

        /// <summary>
        /// The panels child is built once, but the document child is rebuilt on every "#"
        /// navigation.
        /// </summary>
        internal NavigatorDocuments(WindowMainBaseModel mainWindowModel)
        {
            _mainWindowModel = mainWindowModel;
            _navigatorDocumentPanels = new NavigatorDocumentSubPanels(mainWindowModel);
        }

        public INavigateNode Navigate(string name, bool lastNode)
        {
            switch (name.ToLower())
            {
                // "#" resolves to a new node around the document that is current at the time of
                // the call, so the node never outlives a document switch.
                case "#":
                    var pageDocumentModel = _mainWindowModel.DocumentCurrent;
                    if (pageDocumentModel != null)
                    {
                        return new NavigatorDocument(pageDocumentModel);
                    }
                    // With no current document the break falls through to the null return.
                    break;
                case "panels":
                    return _navigatorDocumentPanels;
            }

            return null;
        }

        public INavigateNode Peek(string name)
        {
            // Navigate here only returns nodes and changes nothing, so Peek can reuse it whenever
            // at least one page is open.
            return _mainWindowModel.PageCount > 0 ? Navigate(name, false) : null;
        }
    }

    /// <summary>
    /// Nodes one level down from the main node.
    /// </summary>
    public class NavigatorAppSuperPanels : INavigateNode
    {
        /// <summary>The main window.</summary>
        private readonly WindowMainBaseModel _mainWindowModel;

        internal NavigatorAppSuperPanels(WindowMainBaseModel mainWindowModel)
        {
            _mainWindowModel = mainWindowModel;
        }

        /// <summary>
        /// This is the end of a path: the parsed super panel is toggled and null is always
        /// returned.
        /// </summary>
        public INavigateNode Navigate(string name, bool lastNode)
        {
            var panelType = ParseType(name);
            if (panelType != SuperPanelType.None)
            {
                ShowSuperPanel(panelType);
            }

            return null;
        }

        public INavigateNode Peek(string name)
        {
            // Peek returns null for every name and never touches the panel state.
            return null;
        }

        /// <summary>Parse the input string to find the Super panel type.</summary>
        private SuperPanelType ParseType(string name)
        {
            // Only "locations" is recognised and maps to the navigation super panel; every other
            // name gives None, which Navigate ignores.
            if (name.ToLower() == "locations")
            {
                return SuperPanelType.Navigation;
            }

            return SuperPanelType.None;
        }

        /// <summary>Activates the Super panel.</summary>
        private void ShowSuperPanel(SuperPanelType panelType)
        {
            // Selecting the panel that is already shown closes it: navigating "locations" twice
            // sets Navigation and then None.
            if (panelType == _mainWindowModel.SuperPanelType)
            {
                panelType = SuperPanelType.None;
            }

            _mainWindowModel.SuperPanelType = panelType;
        }
    }

    /// <summary>
    /// Node for the current document.
    /// </summary>
    public class NavigatorDocument : INavigateNode
    {
        /// <summary>Child node for the views.</summary>
        private readonly NavigatorDocumentViews _navigatorDocumentViews;

        /// <summary>
        /// The views node is built once for each document node and stays bound to this document.
        /// </summary>
        internal NavigatorDocument(IPageData pageDocumentModel)
        {
            _navigatorDocumentViews = new NavigatorDocumentViews(pageDocumentModel);
        }

        public INavigateNode Navigate(string name, bool lastNode)
        {
            // "views" is the only name that leads further from a document.
            if (name.ToLower() == "views")
            {
                return _navigatorDocumentViews;
            }

            return null;
        }

        public INavigateNode Peek(string name)
        {
            // Navigate only returns a stored child, so Peek gives the same answer.
            return Navigate(name, false);
        }
    }

    /// <summary>
    /// Node for the document panels.
    /// </summary>
    public class NavigatorDocumentSubPanels : INavigateNode
    {
        /// <summary>The main window.</summary>
        private readonly WindowMainBaseModel _mainWindowModel;

        internal NavigatorDocumentSubPanels(WindowMainBaseModel mainWindowModel)
        {
            _mainWindowModel = mainWindowModel;
        }

        /// <summary>
        /// Uses the same toggle pattern as the super panels, applied to the window's document sub
        /// panel.
        /// </summary>
        public INavigateNode Navigate(string name, bool lastNode)
        {
            var panelType = ParseType(name);
            if (panelType != SubPanelType.None)
            {
                ShowSubPanel(panelType);
            }

            return null;
        }

        public INavigateNode Peek(string name)
        {
            return null;
        }

        /// <summary>Parse the input string to find the document panel type.</summary>
        private SubPanelType ParseType(string name)
        {
            // Five names are recognised here; "views" at this level picks the data view panel, not
            // the document's views node.
            switch (name.ToLower())
            {
                case "properties":
                    return SubPanelType.DocumentProperties;
                case "views":
                    return SubPanelType.DataView;
                case "viewlayout":
                    return SubPanelType.ViewLayout;
                case "celledit":
                    return SubPanelType.CellView;
                case "commands":
                    return SubPanelType.CommandList;
                default:
                    return SubPanelType.None;
            }
        }

        /// <summary>Activates the document panel.</summary>
        private void ShowSubPanel(SubPanelType panelType)
        {
            // Choosing the sub panel that is already shown closes it by setting None.
            if (panelType == _mainWindowModel.SubPanelType)
            {
                panelType = SubPanelType.None;
            }

            _mainWindowModel.SubPanelType = panelType;
        }
    }

    /// <summary>
    /// Node for the views of a document.
    /// </summary>
    public class NavigatorDocumentViews : INavigateNode
    {
        /// <summary>The main document being shown in the window.</summary>
        private readonly IPageData _pageDocumentModel;

        internal NavigatorDocumentViews(IPageData pageDocumentModel)
        {
            _pageDocumentModel = pageDocumentModel;
        }

        public INavigateNode Navigate(string name, bool lastNode)
        {
            switch (name.ToLower())
            {
                case "#":
                    // A new node is built on every call; with no current view the path ends with null.
                    var viewCurrent = _pageDocumentModel.ViewCurrent;
                    return viewCurrent != null ? new NavigatorView(viewCurrent) : null;
                case "main":
                    // "main" picks the first view of data type; with none, the path ends with null.
                    var viewMain = _pageDocumentModel.Views.Find(view => view.ViewType == DataEdit.Engine.Document.Constant.DataViewType.Main);
                    return viewMain != null ? new NavigatorView(viewMain) : null;
            }

            return null;
        }

        public INavigateNode Peek(string name)
        {
            // With no views in the document, Peek returns null for both "#" and "main"; otherwise
            // it resolves them as Navigate does.
            return _pageDocumentModel.Views.Count > 0 ? Navigate(name, false) : null;
        }
    }

    /// <summary>
    /// Node for a document view.
    /// </summary>
    public class NavigatorView : INavigateNode
    {
        /// <summary>Child node for the activities.</summary>
        private readonly NavigatorViewActivities _navigatorViewActivities;

        /// <summary>
        /// Only the activities child is kept; the view itself is held by that child.
        /// </summary>
        internal NavigatorView(IDocumentView gridView)
        {
            _navigatorViewActivities = new NavigatorViewActivities(gridView);
        }

        public INavigateNode Navigate(string name, bool lastNode)
        {
            // "activities" is the only name that leads on from a view.
            if (name.ToLower() == "activities")
            {
                return _navigatorViewActivities;
            }

            return null;
        }

        public INavigateNode Peek(string name)
        {
            return Navigate(name, false);
        }
    }

    /// <summary>
    /// Node for the activity panels of a view.
    /// </summary>
    public class NavigatorViewActivities : INavigateNode
    {
        /// <summary>The document view.</summary>
        private readonly IDocumentView _gridView;

        /// <summary>
        /// The view is kept so that each navigation can show a panel on it and read back the panel
        /// that is current afterwards.
        /// </summary>
        internal NavigatorViewActivities(IDocumentView gridView)
        {
            _gridView = gridView;
        }

        /// <summary>
        /// Navigate shows the parsed panel first and then wraps the view's PanelCurrent, so the
        /// returned node works on the panel just opened.
        /// </summary>
        public INavigateNode Navigate(string name, bool lastNode)
        {
            var panelType = ParseType(name);
            // An unknown name parses to None: nothing is shown, and the switch below reaches the
            // null return.
            if (panelType != DataEdit.WPFGUI.Constant.ActivityPanelType.None)
            {
                _gridView.ShowActivityPanel(panelType);
            }

            // Sort, DataCleaner, Summary and Graph are shown but return null, so a path ends at
            // those panels.
            switch (panelType)
            {
                case DataEdit.WPFGUI.Constant.ActivityPanelType.Search:
                    // Search and Replace both use NavigatorActivitySearch around the current
                    // panel.
                    return new NavigatorActivitySearch(_gridView.PanelCurrent);
                case DataEdit.WPFGUI.Constant.ActivityPanelType.Replace:
                    return new NavigatorActivitySearch(_gridView.PanelCurrent);
                case DataEdit.WPFGUI.Constant.ActivityPanelType.Toolbox:
                    return new NavigatorActivityToolbox(_gridView.PanelCurrent);
                case DataEdit.WPFGUI.Constant.ActivityPanelType.ColumnTools:
                    return new NavigatorActivityColumnTools(_gridView.PanelCurrent);
                case DataEdit.WPFGUI.Constant.ActivityPanelType.RowTools:
                    return new NavigatorActivityRowTools(_gridView.PanelCurrent);
                case DataEdit.WPFGUI.Constant.ActivityPanelType.CellTools:
                    return new NavigatorActivityCellTools(_gridView.PanelCurrent);
            }

            return null;
        }

        public INavigateNode Peek(string name)
        {
            // Peek never opens a panel; with no open panel it returns null.
            if (_gridView.PanelCurrent == null)
            {
                return null;
            }

            var panelType = ParseType(name);
            // A node is returned only when the name matches the panel already open: "toolbox"
            // while Search is open gives null.
            if (panelType == _gridView.PanelCurrent.PanelType)
            {
                switch (panelType)
                {
                    case DataEdit.WPFGUI.Constant.ActivityPanelType.Search:
                        return new NavigatorActivitySearch(_gridView.PanelCurrent);
                    case DataEdit.WPFGUI.Constant.ActivityPanelType.Replace:
                        return new NavigatorActivitySearch(_gridView.PanelCurrent);
                    case DataEdit.WPFGUI.Constant.ActivityPanelType.Toolbox:
                        return new NavigatorActivityToolbox(_gridView.PanelCurrent);
                    case DataEdit.WPFGUI.Constant.ActivityPanelType.ColumnTools:
                        return new NavigatorActivityColumnTools(_gridView.PanelCurrent);
                    case DataEdit.WPFGUI.Constant.ActivityPanelType.RowTools:
                        return new NavigatorActivityRowTools(_gridView.PanelCurrent);
                    case DataEdit.WPFGUI.Constant.ActivityPanelType.CellTools:
                        return new NavigatorActivityCellTools(_gridView.PanelCurrent);
                }
            }

            return null;
        }

        /// <summary>Parse the input string to find the Activity panel type.</summary>
        private DataEdit.WPFGUI.Constant.ActivityPanelType ParseType(string name)
        {
            // Ten names are recognised; any other name falls to None below.
            switch (name.ToLower())
            {
                case "search":
                    return DataEdit.WPFGUI.Constant.ActivityPanelType.Search;
                case "replace":
                    return DataEdit.WPFGUI.Constant.ActivityPanelType.Replace;
                case "toolbox":
                    return DataEdit.WPFGUI.Constant.ActivityPanelType.Toolbox;
                case "columntools":
                    return DataEdit.WPFGUI.Constant.ActivityPanelType.ColumnTools;
                case "rowtools":
                    return DataEdit.WPFGUI.Constant.ActivityPanelType.RowTools;
                case "celltools":
                    return DataEdit.WPFGUI.Constant.ActivityPanelType.CellTools;
                case "sort":
                    return DataEdit.WPFGUI.Constant.ActivityPanelType.Sort;
                case "datacleaner":
                    return DataEdit.WPFGUI.Constant.ActivityPanelType.DataCleaner;
                case "summary":
                    return DataEdit.WPFGUI.Constant.ActivityPanelType.Summary;
                case "graph":
                    return DataEdit.WPFGUI.Constant.ActivityPanelType.Graph;
            }

            return DataEdit.WPFGUI.Constant.ActivityPanelType.None;
        }
    }
}
