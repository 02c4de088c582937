/*
 * Base for option panels that need change notification and a read-only IOptionCache fixed at
 * construction. Unlike OptionPageBase, it never releases that reference.
 */
using DataEdit.WPFGUI.ViewWindow.Options.Interface;
using WelmeLio.Core.Common;
using WelmeLio.Core.MVVM.EntityRelationship.Implimentation;
using WelmeLio.Core.MVVM.EntityRelationship.Interface;

namespace DataEdit.WPFGUI.ViewWindow.Options.Pages.Shared
{
    public abstract class OptionPanelBase : NotificationObject
    {
        private readonly IOptionCache _optionCache;

        protected OptionPanelBase(IOptionCache optionCache)
        {
            _optionCache = optionCache;
        }

        protected IOptionCache OptionCache
        {
            get { return _optionCache; }
        }
    }
}
