using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.Document;

namespace DataEdit.Engine.Actions.Shared
{
    /// <summary>
    /// Carries the document and presenter an action works on. Both are fixed at construction and
    /// can be null, which the ActionHelper checks reject.
    /// </summary>
    public class ActionContext
    {
        private readonly DataDocument _document;
        private readonly IDataPresenter _presenter;

        public ActionContext(DataDocument document, IDataPresenter presenter)
        {
            _document = document;
            _presenter = presenter;
        }

        public DataDocument Document
        {
            get
            {
                return _document;
            }
        }

        public IDataPresenter Presenter
        {
            get
            {
                return _presenter;
            }
        }

    }
}
