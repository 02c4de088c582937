/*
 * Base for options pages: it holds the window's settings container as ISettingsContainer, gives
 * each page a Title, and defines the PageOpen and PageClose calls that bracket a page's active
 * use.
 */
using System;
using DataTools.WPFGUI.WindowView.Options.Interface;
using WelmeLio.Core.MVVM.EntityRelationship.Implimentation;

namespace DataTools.WPFGUI.WindowView.Options.Pages.Shared
{
    public abstract class OptionPageBase : BaseViewModel
    {
        #region Fields

        private ISettingsContainer _settingsContainer;

        #endregion

        #region Constructor

        protected OptionPageBase(WindowOptionsModel settingsContainer)
            : base(settingsContainer)
        {
            _settingsContainer = settingsContainer;
        }

        #endregion

        #region Public Properties

        public abstract String Title { get; }

        #endregion

        #region Protected Methods/ Operators

        protected ISettingsContainer SettingsContainer
        {
            get
            {
                return (_settingsContainer);
            }
        }

        protected Boolean HasContainer
        {
            get
            {
                return (_settingsContainer != null);
            }
        }

        #endregion

        #region Protected Internal Methods / Operators

        protected internal abstract void PageOpen();

        protected internal virtual void PageClose()
        {
            // After this, SettingsContainer is null and HasContainer false, so overrides that
            // still need the container should call this last, as the network page does.
            _settingsContainer = null;
        }

        #endregion
    }
}
