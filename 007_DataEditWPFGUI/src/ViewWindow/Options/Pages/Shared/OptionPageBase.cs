/*
 * Base for option page view models. It holds the settings container given at construction until
 * PageClose drops it, and requires each page to provide a Title and a PageOpen hook.
 */
using DataEdit.WPFGUI.ViewWindow.Options.Interface;
using WelmeLio.Core.MVVM.EntityRelationship.Implimentation;
using WelmeLio.Core.MVVM.EntityRelationship.Interface;

namespace DataEdit.WPFGUI.ViewWindow.Options.Pages.Shared
{
    public abstract class OptionPageBase : BaseViewModel
    {
        private ISettingsContainer _settingsContainer;

        protected OptionPageBase(ISettingsContainer settingsContainer)
            : base(settingsContainer as IViewModel)
        {
            _settingsContainer = settingsContainer;
        }

        protected internal abstract void PageOpen();

        protected internal virtual void PageClose()
        {
            _settingsContainer = null;
        }

        public abstract string Title { get; }

        protected ISettingsContainer SettingsContainer
        {
            get { return _settingsContainer; }
        }

        protected bool HasContainer
        {
            get { return _settingsContainer != null; }
        }
    }
}
