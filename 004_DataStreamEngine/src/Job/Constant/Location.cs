namespace DataStream.Engine.Job.Constant
{
    /// <summary>Which way an item moves in its list.</summary>
    public enum Location
    {
        Up,
        Down
    }
}
