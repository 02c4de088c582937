namespace DataStream.Engine.Job.Events
{
    /// <summary>What changed in a Job: a rule added to, removed from or moved in its list, a rule's setting, or an item of a rule's own list.</summary>
    public enum JobChangeAction
    {
        Add,
        Remove,
        Move,
        Change,
        AppendChild,
        RemoveChild,
        UpdateChild
    }
}
