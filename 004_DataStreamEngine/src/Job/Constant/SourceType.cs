using System.ComponentModel;

namespace DataStream.Engine.Job.Constant
{
    /// <summary>What a web resource of an HTTP source serves.</summary>
    public enum SourceType
    {
        [Description("Data Retrieval")]
        DataRetrieval,
        [Description("Web API")]
        WebAPI
    }
}
