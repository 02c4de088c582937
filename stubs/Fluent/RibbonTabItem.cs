// Plain stand-in for the Fluent ribbon controls (no served package): a ribbon tab.
using System.Windows.Controls;
using System.Windows.Markup;

namespace Fluent
{
    /// <summary>
    /// A tab of the ribbon; its content is the row of group boxes.
    /// </summary>
    [ContentProperty(nameof(Groups))]
    public class RibbonTabItem : TabItem
    {
        public RibbonTabItem()
        {
            Content = _groups;
        }

        private readonly StackPanel _groups = new StackPanel { Orientation = Orientation.Horizontal };

        /// <summary>
        /// The group boxes of the tab.
        /// </summary>
        public UIElementCollection Groups => _groups.Children;
    }
}
