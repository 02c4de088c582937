namespace DataStream.Engine.Job.Constant
{
    /// <summary>The kinds of rule a Job holds: a rule (singular name) and its list (plural name) are one value.</summary>
    public enum JobClass
    {
        Undefined,
        None,
        SourceContainers,
        SourceProfiles,
        OutputContainers,
        OutputFormats,
        OutputLoggers,
        CleanerReferences,
        Source = SourceContainers,
        SourceFormat = SourceProfiles,
        Output = OutputContainers,
        OutputFormat = OutputFormats,
        OutputLogger = OutputLoggers,
        Cleaner = CleanerReferences
    }
}
