using System;
using DataApp.Shared.Engine.Exchange.LoggerDescriptor.Interface;
using WelmeLio.Core.Architecture.Logging.Interface;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;

namespace DataApp.Shared.Engine.Exchange.Target.Interface
{
    /// <summary>
    /// One output to write (a file, a blob, a table...): where it goes, its format, its log, and
    /// the writer itself.
    /// </summary>
    public interface ITargetDescriptor
    {
        /// <summary>Location and name together; two targets with one ID are a conflict.</summary>
        String ID { get; }

        String Name { get; }

        String Location { get; }

        Boolean SupportPreview { get; }

        /// <summary>Whether rows can be split over several outputs (groups).</summary>
        Boolean SupportGroups { get; }

        ITargetContainerDescriptor Container { get; }

        ITargetInstanceDescriptor Profile { get; }

        ILoggerDescriptor Logger { get; }

        /// <summary>A group name made safe for the target's naming.</summary>
        String CleanGroupName(String groupName);

        /// <summary>Opens a writer; groupName (may be empty) names a split output, valueBag is the source's.</summary>
        ITarget CreateTarget(String groupName, NameValueBagObject valueBag, ILogTarget logTarget = null);
    }
}
