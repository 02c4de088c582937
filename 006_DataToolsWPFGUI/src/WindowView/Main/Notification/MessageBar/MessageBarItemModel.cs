/*
 * Base for message bar items. It keeps the host passed at construction as MessageBar and drops it
 * on disposal, after which MessageBar returns null.
 */
using DataTools.WPFGUI.WindowView.Main.Notification.Interface;
using WelmeLio.Core.MVVM.EntityRelationship.Implimentation;

namespace DataTools.WPFGUI.WindowView.Main.Notification.MessageBar
{
    public abstract class MessageBarItemModel : BaseViewModel
    {

        private IMessageBarHost _messageBarHost;

        public MessageBarItemModel(IMessageBarHost messageBarHost)
        {
            _messageBarHost = messageBarHost;
        }

        protected override void DisposeObject()
        {
            _messageBarHost = null;
            base.DisposeObject();
        }

        public IMessageBarHost MessageBar => _messageBarHost;

    }
}
