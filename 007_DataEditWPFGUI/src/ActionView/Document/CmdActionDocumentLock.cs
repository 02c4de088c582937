using DataEdit.Engine.Actions.Shared;
using DataEdit.Engine.Actions.Direct.Shared;
using WelmeLio.Core.MVVM.Extensions;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using DataEdit.Engine.Document.Constant;

namespace DataEdit.WPFGUI.ActionView.Document
{
    public class CmdActionDocumentLock : CmdActionBase
    {
        public CmdActionDocumentLock()
        {
        }

        /// <summary>
        /// Toggles or sets the user read-only flag of the document page. A null parameter flips the
        /// current state, true forces read-only and false forces read-write. It always returns
        /// null, so no capture is recorded.
        /// </summary>
        public override ActionCapture Execute(ActionContext context, object objParams)
        {
            bool? blnReadUnlock = objParams.GetParameter<bool?>(null);
            IDocumentView viewModel = context?.Presenter as IDocumentView;
            // Needs a presenter that is a document view whose page holds a document; otherwise
            // nothing changes.
            if (viewModel?.DocumentPage is not { DataDocument: not null } view)
            {
                return null;
            }

            //  Not Available when processing
            if (view.IsProcessing)
            {
                return null;
            }
            //  Not available for read only source
            if(view.DataDocument.ReadOnlySource)
            {
                return null;
            }
            //  Only Available for existing or New document
            if (view.DataDocument.StorageStatus != StorageState.Complete && view.DataDocument.StorageStatus != StorageState.None)
            {
                return null;
            }

            //  Check if the parameter was set
            if (blnReadUnlock == null)
            {
                // A missing parameter means toggle, so the new value is the inverse of the current
                // flag.
                blnReadUnlock = view.ReadOnlyUser == false;
            }

            //  Set the new state
            view.ReadOnlyUser = blnReadUnlock.Value;
            return null;
        }

        /// <summary>
        /// Applies the same guards as Execute, so the command is offered only when Execute would
        /// act.
        /// </summary>
        public static bool CanExecute(ActionContext context, object objParams)
        {
            bool? blnReadUnlock = objParams.GetParameter<bool?>(null);
            IDocumentView viewModel = context?.Presenter as IDocumentView;
            if (viewModel?.DocumentPage is not { DataDocument: not null } view)
            {
                return false;
            }

            //  Not Available when processing
            if (view.IsProcessing)
            {
                return false;
            }
            //  Not available for read only source
            if (view.DataDocument.ReadOnlySource)
            {
                return false;
            }
            //  Only Available for existing or New document
            if (view.DataDocument.StorageStatus != StorageState.Complete && view.DataDocument.StorageStatus != StorageState.None)
            {
                return false;
            }

            //  Check if the parameter was set
            if (blnReadUnlock == null)
            {
                return true;
            }

            //  Check the view values are different
            return !(blnReadUnlock.Value == view.ReadOnlyUser);
        }
    }
}
