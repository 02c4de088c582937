/*
 * Base class for option page view models: it holds the settings container given at construction,
 * exposes it to subclasses, and drops it in PageClose, after which HasContainer reads false.
 * Subclasses supply Title and PageOpen, and the overrides shown chain to base.PageClose.
 */
using DataStream.WPFGUI.WindowView.Options.Interface;
using WelmeLio.Core.Common;

namespace DataStream.WPFGUI.WindowView.Options.Pages.Shared
{
    public abstract class OptionPageBase : NotificationObject
    {
        private ISettingsContainer _settingsContainer;
        
        protected internal abstract void PageOpen();

        protected OptionPageBase( ISettingsContainer settingsContainer )
        {
            _settingsContainer = settingsContainer;
        }


        public abstract string Title { get; }

        protected internal virtual void PageClose()
        {
            _settingsContainer = null;
        }

        protected ISettingsContainer SettingsContainer
        {
            get
            {
                return _settingsContainer;
            }
        }

        protected bool HasContainer
        {
            get
            {
                return _settingsContainer != null;
            }
        }

    }
}
