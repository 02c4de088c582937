namespace DataEdit.Engine.FilterFrame.Events
{
    /// <summary>
    /// Handler signature for filter change events.
    /// </summary>
    public delegate void FilterChangeEventDelegate(object sender, FilterChangeEventArgs args);
}
