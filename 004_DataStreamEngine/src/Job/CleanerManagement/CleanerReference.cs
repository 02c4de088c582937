using System;
using System.Text.Json.Serialization;
using DataStream.Engine.Job.Constant;
using DataStream.Engine.Job.Rules;

namespace DataStream.Engine.Job.CleanerManagement
{
    /// <summary>A Cleaner a Job applies to every row: embedded in the Job, or an external .dataclean file.</summary>
    [JsonPolymorphic(TypeDiscriminatorPropertyName = "$rule")]
    [JsonDerivedType(typeof(CleanerReferenceEmbedded), "embedded")]
    [JsonDerivedType(typeof(CleanerReferenceExternal), "external")]
    public abstract class CleanerReference : JobRule_Base
    {
        public override JobClass JobClass => JobClass.CleanerReferences;

        /// <summary>The file the Cleaner is kept in (null for an embedded one).</summary>
        public String FileName()
        {
            return ReferenceFileName();
        }

        protected virtual String ReferenceFileName()
        {
            return null;
        }
    }
}
