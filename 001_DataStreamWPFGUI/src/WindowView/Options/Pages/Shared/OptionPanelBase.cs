/*
 * Base class for option panel view models: it keeps an IOptionCache fixed at construction and
 * never releases it, unlike OptionPageBase, and subclasses reach it through OptionCache.
 */
using DataStream.WPFGUI.WindowView.Options.Interface;
using WelmeLio.Core.Common;

namespace DataStream.WPFGUI.WindowView.Options.Pages.Shared
{
    public abstract class OptionPanelBase : NotificationObject
    {
        private readonly IOptionCache _optionCache;

        protected OptionPanelBase( IOptionCache optionCache )
        {
            _optionCache = optionCache;
        }

        protected IOptionCache OptionCache
        {
            get
            {
                return _optionCache;
            }
        }
    }
}
