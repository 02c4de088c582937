/*
 * Common face of the Job rules: their ID, position, class and on/off state, on top of the list and
 * Job links from IJobRuleElement. The polymorphic JSON attributes make a rule written through this
 * interface carry a "$rule" property naming its concrete type, and reading maps that name back to
 * the class. Each listed rule type has its own tag, so a new rule type needs its own
 * JsonDerivedType line before it can be written this way.
 */
using System;
using System.Text.Json.Serialization;
using DataStream.Engine.Job.CleanerManagement;
using DataStream.Engine.Job.Constant;
using DataStream.Engine.Job.Rules.SourceContainer.Containers;
using DataStream.Engine.Job.Rules.SourceProfile.Profiles;
using DataStream.Engine.Job.Rules.OutputContainer.Containers;
using DataStream.Engine.Job.Rules.OutputFormat.Formatters;
using DataStream.Engine.Job.Rules.OutputLogger.Loggers;

namespace DataStream.Engine.Job.Interface
{
    /// <summary>A rule of a Job; written as an IJobRule (the clipboard's rules), each is tagged by its type.</summary>
    [JsonPolymorphic(TypeDiscriminatorPropertyName = "$rule")]
    [JsonDerivedType(typeof(RuleSource_Directory), "RuleSource_Directory")]
    [JsonDerivedType(typeof(RuleSource_AzureBlob), "RuleSource_AzureBlob")]
    [JsonDerivedType(typeof(RuleSource_SQLServer), "RuleSource_SQLServer")]
    [JsonDerivedType(typeof(RuleSource_HTTPRequest), "RuleSource_HTTPRequest")]
    [JsonDerivedType(typeof(RuleProfile_CSV), "RuleProfile_CSV")]
    [JsonDerivedType(typeof(RuleProfile_Token), "RuleProfile_Token")]
    [JsonDerivedType(typeof(RuleProfile_XML), "RuleProfile_XML")]
    [JsonDerivedType(typeof(RuleProfile_JSON), "RuleProfile_JSON")]
    [JsonDerivedType(typeof(RuleProfile_HTMLTable), "RuleProfile_HTMLTable")]
    [JsonDerivedType(typeof(RuleProfile_SQLTable), "RuleProfile_SQLTable")]
    [JsonDerivedType(typeof(CleanerReferenceEmbedded), "CleanerReferenceEmbedded")]
    [JsonDerivedType(typeof(CleanerReferenceExternal), "CleanerReferenceExternal")]
    [JsonDerivedType(typeof(RuleOutput_Directory), "RuleOutput_Directory")]
    [JsonDerivedType(typeof(RuleOutput_AzureBlob), "RuleOutput_AzureBlob")]
    [JsonDerivedType(typeof(RuleOutput_SQLServer), "RuleOutput_SQLServer")]
    [JsonDerivedType(typeof(RuleFormat_CSV), "RuleFormat_CSV")]
    [JsonDerivedType(typeof(RuleFormat_Token), "RuleFormat_Token")]
    [JsonDerivedType(typeof(RuleFormat_HTML), "RuleFormat_HTML")]
    [JsonDerivedType(typeof(RuleFormat_XML), "RuleFormat_XML")]
    [JsonDerivedType(typeof(RuleFormat_JSON), "RuleFormat_JSON")]
    [JsonDerivedType(typeof(RuleFormat_TextTemplate), "RuleFormat_TextTemplate")]
    [JsonDerivedType(typeof(RuleFormat_SQLTable), "RuleFormat_SQLTable")]
    [JsonDerivedType(typeof(RuleFormat_SQLiteDb), "RuleFormat_SQLiteDb")]
    [JsonDerivedType(typeof(RuleLogger_File), "RuleLogger_File")]
    public interface IJobRule : IJobRuleElement
    {
        // Nullable. Profiles and formats point at containers and loggers by this value through
        // ContainerID and LoggerID, which JobRules and JobExecutor look up with Find.
        Guid? ID { get; }

        // Position in its list. After a move, JobRules reads it to work out how far the undo and
        // redo must move the rule.
        Int32 Index { get; }

        JobClass JobClass { get; }

        Boolean Enabled { get; }
    }
}
