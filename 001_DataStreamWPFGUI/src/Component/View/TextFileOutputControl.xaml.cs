/*
 * Code-behind that builds the control's XAML content and subscribes to Unloaded. On the first
 * unload the handler removes itself, so it never fires again.
 */
using System.Windows;
using System.Windows.Controls;

namespace DataStream.WPFGUI.Component.View;

/////////////////////////////////////////////////////////////////////////

public partial class TextFileOutputControl : UserControl
{
    public TextFileOutputControl()
    {
        InitializeComponent();
        Unloaded += new RoutedEventHandler(Control_Unloaded);
    }

    private void Control_Unloaded(object sender, RoutedEventArgs e)
    {
        Unloaded -= new RoutedEventHandler(Control_Unloaded);
    }
}
