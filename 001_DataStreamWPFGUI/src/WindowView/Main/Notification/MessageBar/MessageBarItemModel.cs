/*
 * Base class for message bar items. It keeps a reference to the hosting bar, which items use to
 * reach application services and to close themselves. Disposal drops that reference.
 */
using DataStream.WPFGUI.WindowView.Main.Notification.Interface;
using WelmeLio.Core.MVVM.ViewModel;
using WelmeLio.Core.MVVM.EntityRelationship.Implimentation;

namespace DataStream.WPFGUI.WindowView.Main.Notification.MessageBar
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
            // After disposal, MessageBar returns null, so code running later in a disposed item
            // cannot close or query the host.
            _messageBarHost = null;

            base.DisposeObject();
        }

        public IMessageBarHost MessageBar => _messageBarHost;
    }
}
