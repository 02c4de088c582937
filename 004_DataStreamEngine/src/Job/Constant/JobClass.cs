namespace DataStream.Engine.Job.Constant
{
    /// <summary>The kinds of rule a Job holds: a rule and its list report the plural value; GetJobClassContainer also takes the singular.</summary>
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
