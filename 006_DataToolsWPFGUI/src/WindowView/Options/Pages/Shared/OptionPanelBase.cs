/*
 * Base for option panels that gives each derived panel the IOptionCache it was constructed with,
 * for reading and writing option values, plus change notification from NotificationObject.
 */
using DataTools.WPFGUI.WindowView.Options.Interface;
using WelmeLio.Core.Common;

namespace DataTools.WPFGUI.WindowView.Options.Pages.Shared
{
    public abstract class OptionPanelBase : NotificationObject
    {
        #region Fields

        private readonly IOptionCache _optionCache;

        #endregion

        #region Constructor

        protected OptionPanelBase(IOptionCache optionCache)
        {
            _optionCache = optionCache;
        }

        #endregion

        #region Protected Properties

        protected IOptionCache OptionCache
        {
            get
            {
                return (_optionCache);
            }
        }

        #endregion
    }
}
