/*
 * Wraps an IPage in a selectable list item and exposes the wrapped page and its title for display.
 */
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;

namespace DataEdit.WPFGUI.ViewWindow.Main.PanelSuper.Model
{
    public class PageItem : ItemSelect<IPage>
    {
        /// <summary>
        /// Creates an item for the given page.
        /// </summary>
        public PageItem(IPage pagePage) : base(pagePage)
        {

        }

        public IPage Page
        {
            get
            {
                return Model;
            }
        }

        /// <summary>
        /// Reads Title from the page on every get, so a title change reaches the view only if
        /// something raises a change for DisplayName.
        /// </summary>
        public string DisplayName
        {
            get
            {
                return Model.Title;
            }
        }
    }
}
