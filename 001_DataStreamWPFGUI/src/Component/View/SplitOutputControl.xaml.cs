/*
 * Code-behind for a user control: it loads the XAML content, then removes its own Unloaded handler
 * the first time the control unloads, so that handler runs at most once.
 */
using System.Windows;
using System.Windows.Controls;

namespace DataStream.WPFGUI.Component.View;

/////////////////////////////////////////////////////////////////////////

public partial class SplitOutputControl : UserControl
{
    public SplitOutputControl()
    {
        InitializeComponent();
        Unloaded += new RoutedEventHandler(Control_Unloaded);
    }

    private void Control_Unloaded(object sender, RoutedEventArgs e)
    {
        Unloaded -= new RoutedEventHandler(Control_Unloaded);
    }
}
