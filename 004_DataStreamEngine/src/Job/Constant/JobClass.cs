namespace DataStream.Engine.Job.Constant
{
    /// <summary>The kinds of rule a Job holds (singular) and their lists (plural).</summary>
    public enum JobClass
    {
        Undefined,
        None,
        Source,
        SourceFormat,
        Output,
        OutputFormat,
        OutputLogger,
        Cleaner,
        SourceContainers,
        SourceProfiles,
        OutputContainers,
        OutputFormats,
        OutputLoggers,
        CleanerReferences
    }
}
