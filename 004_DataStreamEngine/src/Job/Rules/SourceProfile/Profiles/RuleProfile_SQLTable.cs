/*
 * Describes how a job reads the chosen tables of an SQL source. The profile keeps a list of
 * TableMarker items. When asked for a descriptor, it pairs the given container with a new SQL
 * table instance that carries this profile's ID. Unlike the text profiles, it copies no text
 * settings.
 */
using System;
using System.Collections.Generic;
using DataApp.Shared.Engine.Exchange.Source.Descriptor;
using DataApp.Shared.Engine.Exchange.Source.Instance.Container;
using DataApp.Shared.Engine.Exchange.Source.Instance.Profile;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataStream.Engine.Job.Rules.SourceProfile.Model;
using DataStream.Engine.Job.Rules.SourceProfile.Shared;
using DataStream.Engine.Job.Rules.Model;

namespace DataStream.Engine.Job.Rules.SourceProfile.Profiles
{
    /// <summary>Reads the chosen tables of a database (an SQL Server source).</summary>
    public class RuleProfile_SQLTable : RuleProfile_Base
    {
        public RuleProfile_SQLTable()
        {
        }

        /// <summary>A new rule with the program's default settings.</summary>
        public RuleProfile_SQLTable(JobDefaultValues defaultValues)
            : this()
        {
        }

        /// <summary>
        /// Starts as an empty list rather than null, so a new profile holds no tables until some
        /// are added.
        /// </summary>
        public JobRuleItemList<TableMarker> Tables { get; set; } = new JobRuleItemList<TableMarker>();

        public override ISourceDescriptor CreateDescriptor(ProcessorContext context, ISourceContainerDescriptor container, String location, String name)
        {
            // The cast throws InvalidCastException when the container is not an
            // SQLSourceContainer. ProfileID links the new instance back to this rule.
            return new SQLTableSourceDescriptor((SQLSourceContainer)container, new SQLTableSourceInstance { ProfileID = ID }, location, name);
        }
    }
}
