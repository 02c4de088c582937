// Plain stand-in for the Fluent ribbon controls (no served package): a titled group of ribbon buttons.
using System.Windows.Controls;

namespace Fluent
{
    /// <summary>
    /// A group of controls with a header.
    /// </summary>
    public class RibbonGroupBox : HeaderedItemsControl
    {
    }
}
