using System;
using System.Text.Json.Serialization;
using DataApp.Shared.Engine.Exchange.LoggerDescriptor.Interface;
using DataStream.Engine.Job.Constant;
using DataStream.Engine.Job.Rules.OutputLogger.Loggers;

namespace DataStream.Engine.Job.Rules.OutputLogger.Shared
{
    /// <summary>Where the log of writing each output goes; output formats name it by LoggerID.</summary>
    [JsonPolymorphic(TypeDiscriminatorPropertyName = "$rule")]
    [JsonDerivedType(typeof(RuleLogger_File), "file")]
    public abstract class RuleLogger_Base : JobRule_Base
    {
        public override JobClass JobClass => JobClass.OutputLoggers;

        public abstract ILoggerDescriptor CreateLoggerDescriptor(ProcessorContext context);
    }
}
