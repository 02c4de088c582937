/*
 * Extension methods that decide whether an action may run against an ActionContext or a
 * DataDocument. All the context checks first require a document and a presenter with a data view.
 * They then differ in three ways: whether a busy presenter is allowed, whether the view must be,
 * or must not be, a ViewTable, and whether the document must be editable or only readable.
 * CanEdit, CanRead and CanSave decide from the document's read-only flag and storage state.
 * LocalLicenseService looks the license service up through the application's service locator and
 * caches it in a static field.
 */
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

using DataEdit.Engine.Actions.Shared;
using DataEdit.Engine.Contract;
using DataEdit.Engine.Document;
using DataEdit.Engine.Document.Constant;

namespace DataEdit.Engine.Actions.Helper
{
    public static class ActionHelper
    {
        /// <summary>
        /// Filled on first access. If the lookup yields null, it is repeated on the next access.
        /// </summary>
        private static IDataEditLicenseService _localLicenseService;

        public static IDataEditLicenseService LocalLicenseService
        {
            get
            {
                if (_localLicenseService == null)
                {
                    _localLicenseService = ApplicationInstance.Current.Services.Locate<IDataEditLicenseService>();
                }

                return _localLicenseService;
            }
        }

        /// <summary>
        /// Has no IsProcessing check, so it passes while the presenter is busy. It requires a
        /// ViewTable view but no editable document.
        /// </summary>
        public static bool CheckContextMainAsync(this ActionContext context)
        {
            // The null-conditional makes a null context and a null document fail the same way.
            if (context?.Document == null)
            {
                return false;
            }

            if (context.Presenter?.DocumentView?.DataView == null)
            {
                return false;
            }

            if (!(context.Presenter.DocumentView.DataView is ViewTable))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The same as CheckContextMainAsync without the ViewTable test, so any view type passes.
        /// CmdActionApplyCleaner calls it at the start of ExecuteAsync.
        /// </summary>
        public static bool CheckContextViewAsync(this ActionContext context)
        {
            if (context?.Document == null)
            {
                return false;
            }

            if (context.Presenter?.DocumentView?.DataView == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Accepts only a ViewTable view while the presenter is idle, then defers to CanEdit on the
        /// document.
        /// </summary>
        public static bool CanEditMain(this ActionContext context)
        {
            if (context?.Document == null)
            {
                return false;
            }

            if (context.Presenter?.DocumentView?.DataView == null)
            {
                return false;
            }

            if (context.Presenter.IsProcessing)
            {
                return false;
            }

            if (!(context.Presenter.DocumentView.DataView is ViewTable))
            {
                return false;
            }

            return CanEdit(context.Document);
        }

        /// <summary>
        /// The mirror of CanEditMain: a ViewTable view is rejected, and any other view type is
        /// accepted.
        /// </summary>
        public static bool CanEditView(this ActionContext context)
        {
            if (context?.Document == null)
            {
                return false;
            }

            if (context.Presenter?.DocumentView?.DataView == null)
            {
                return false;
            }

            if (context.Presenter.IsProcessing)
            {
                return false;
            }

            if (context.Presenter.DocumentView.DataView is ViewTable)
            {
                return false;
            }

            return CanEdit(context.Document);
        }

        /// <summary>
        /// Accepts any view type but still requires an idle presenter and an editable document.
        /// </summary>
        public static bool CanEditAll(this ActionContext context)
        {
            if (context?.Document == null)
            {
                return false;
            }

            if (context.Presenter?.DocumentView?.DataView == null)
            {
                return false;
            }

            if (context.Presenter.IsProcessing)
            {
                return false;
            }

            return CanEdit(context.Document);
        }

        /// <summary>
        /// Needs only a readable document, so read-only and saving documents pass.
        /// </summary>
        public static bool CanReadAll(this ActionContext context)
        {
            if (context?.Document == null)
            {
                return false;
            }

            if (context.Presenter?.DocumentView?.DataView == null)
            {
                return false;
            }

            if (context.Presenter.IsProcessing)
            {
                return false;
            }

            return CanRead(context.Document);
        }

        /// <summary>
        /// CanReadAll without the IsProcessing check, so it passes while the presenter is busy.
        /// </summary>
        public static bool CanReadAll_Processing(this ActionContext context)
        {
            if (context?.Document == null)
            {
                return false;
            }

            if (context.Presenter?.DocumentView?.DataView == null)
            {
                return false;
            }

            return CanRead(context.Document);
        }

        /// <summary>
        /// Read check for views other than ViewTable, with an idle presenter.
        /// </summary>
        public static bool CanReadView(this ActionContext context)
        {
            if (context?.Document == null)
            {
                return false;
            }

            if (context.Presenter?.DocumentView?.DataView == null)
            {
                return false;
            }

            if (context.Presenter.IsProcessing)
            {
                return false;
            }

            if (context.Presenter.DocumentView.DataView is ViewTable)
            {
                return false;
            }

            return CanRead(context.Document);
        }

        /// <summary>
        /// A document is editable unless it is read-only or its storage state is SaveFailed, Saving
        /// or Opening. Every other state passes.
        /// </summary>
        public static bool CanEdit(this DataDocument dataDocument)
        {
            if (dataDocument == null)
            {
                return false;
            }

            if (dataDocument.ReadOnly)
            {
                return false;
            }

            switch (dataDocument.StorageStatus)
            {
                case StorageState.SaveFailed:
                    return false;
                case StorageState.Saving:
                    return false;
                case StorageState.Opening:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Unlike CanEdit, this ignores ReadOnly and allows Saving. Only SaveFailed and Opening
        /// block reading.
        /// </summary>
        public static bool CanRead(this DataDocument dataDocument)
        {
            if (dataDocument == null)
            {
                return false;
            }

            switch (dataDocument.StorageStatus)
            {
                case StorageState.SaveFailed:
                    return false;
                case StorageState.Opening:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// When newDocument is true the read-only flag is ignored, so a read-only document can
        /// still be saved as a new one. The same three storage states block both kinds of save.
        /// </summary>
        public static bool CanSave(this DataDocument dataDocument, bool newDocument)
        {
            if (dataDocument == null)
            {
                return false;
            }

            if (!newDocument && dataDocument.ReadOnly)
            {
                return false;
            }

            switch (dataDocument.StorageStatus)
            {
                case StorageState.SaveFailed:
                    return false;
                case StorageState.Saving:
                    return false;
                case StorageState.Opening:
                    return false;
            }

            return true;
        }
    }
}
