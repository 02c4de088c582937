/*
 * Describes reading one table out of HTML pages. The file filter is set to HTML extensions.
 * CreateDescriptor puts TableIndex into an HTMLTableSourceInstance and lets Fill complete it. It
 * then wraps the instance in a TextRecordSourceDescriptor.
 */
using System;
using DataApp.Shared.Engine.Exchange.Source.Descriptor;
using DataApp.Shared.Engine.Exchange.Source.Instance.Profile;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataStream.Engine.Job.Rules.SourceProfile.Shared;
using DataStream.Engine.Job.Rules.Model;

namespace DataStream.Engine.Job.Rules.SourceProfile.Profiles
{
    /// <summary>Reads a table (number TableIndex, from 0) of HTML pages.</summary>
    public class RuleProfile_HTMLTable : RuleProfile_TextFile
    {
        public RuleProfile_HTMLTable()
        {
            // Two patterns separated by a semicolon: "*.htm" and "*.html".
            TextFile.FileFilter = "*.htm;*.html";
        }

        /// <summary>A new rule with the program's default settings.</summary>
        public RuleProfile_HTMLTable(JobDefaultValues defaultValues)
            : this()
        {
            ApplyDefaults(defaultValues);
        }

        /// <summary>
        /// 0 by default, which is the first table of the page.
        /// </summary>
        public Int32 TableIndex { get; set; }

        public override ISourceDescriptor CreateDescriptor(ProcessorContext context, ISourceContainerDescriptor container, String location, String name)
        {
            return new TextRecordSourceDescriptor(container, Fill(new HTMLTableSourceInstance { TableIndex = TableIndex }), location, name);
        }
    }
}
