/*
 * Holds a cell's text and how many times rules changed it.
 */
namespace DataStream.WPFGUI.WindowViewModel.Preview.PreviewStore;

public class PreviewCell
{
    public string Value { get; set; }
    public int ChangeCount { get; set; }

    public bool HasChanged => ChangeCount > 0;
}
