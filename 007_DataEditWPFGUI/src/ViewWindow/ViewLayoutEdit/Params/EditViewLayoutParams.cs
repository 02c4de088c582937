/*
 * Carries what the layout editor needs from its caller: the page being viewed, that page's
 * DataDocument, a working ViewLayoutRecord, and a callback that applies an edited layout with a
 * chosen LayoutApplicationScope. The editor reads the page and document, keeps its working layout
 * in Layout, and hands the result to Apply, which forwards it to the callback.
 */
namespace DataEdit.WPFGUI.ViewWindow.ViewLayoutEdit.Params
{
    using DataEdit.Engine.Actions.Constant.Activity;
    using DataEdit.Engine.Document;
    using DataEdit.Engine.Document.DocumentViewRecord.ViewLayout;
    using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
    using System;

    public class EditViewLayoutParams
    {
        #region Fields

        private readonly IPageData _documentPage;
        private readonly DataDocument _documentEdit;
        private readonly Func<ViewLayoutRecord, LayoutApplicationScope, bool> _actionApplyChange;

        private ViewLayoutRecord _viewLayout;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// documentPage must not be null, because its DataDocument is read here. actionApplyChange
        /// may be null, in which case Apply refuses every request.
        /// </summary>
        public EditViewLayoutParams(IPageData documentPage, Func<ViewLayoutRecord, LayoutApplicationScope, bool> actionApplyChange)
        {
            _documentPage = documentPage;
            _documentEdit = _documentPage.DataDocument;

            _actionApplyChange = actionApplyChange;
        }

        #endregion Constructors

        #region Properties

        public IPageData DocumentPage
        {
            get { return _documentPage; }
        }

        public DataDocument DocumentEdit
        {
            get { return _documentEdit; }
        }

        public ViewLayoutRecord Layout
        {
            get { return _viewLayout; }
            set { _viewLayout = value; }
        }

        #endregion Properties
        #region Methods

        /// <summary>
        /// Returns false without calling back when there is no callback or no layout; otherwise it
        /// returns whatever the callback reports.
        /// </summary>
        internal bool Apply(ViewLayoutRecord viewLayout, LayoutApplicationScope applicationScope)
        {
            if (_actionApplyChange == null)
                return false;

            if (viewLayout == null)
                return false;

            return _actionApplyChange(viewLayout, applicationScope);
        }

        #endregion Methods
    }
}
