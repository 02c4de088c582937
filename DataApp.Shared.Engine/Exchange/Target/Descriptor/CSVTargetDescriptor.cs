/*
 * Describes a delimited text output inside a target container and makes its writer. The second
 * constructor splits a full file path into location and name, e.g. out/data.csv gives out and
 * data.csv. CreateTarget builds a TargetCSV over this descriptor and its profile.
 */
using System;
using System.IO;
using DataApp.Shared.Engine.Exchange.Target.Instance.Container;
using DataApp.Shared.Engine.Exchange.Target.Instance.Target;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using DataApp.Shared.Engine.Exchange.Target.TableConsumer;
using WelmeLio.Core.Architecture.Logging.Interface;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;

namespace DataApp.Shared.Engine.Exchange.Target.Descriptor
{
    /// <summary>A delimited text output.</summary>
    public class CSVTargetDescriptor : TargetDescriptorBase<CSVTargetInstanceDescriptor>
    {
        /// <summary>An output in the container's location.</summary>
        public CSVTargetDescriptor(ITargetContainerDescriptor container, CSVTargetInstanceDescriptor profile, String location, String name)
            : base(container, profile, location, name)
        {
        }

        /// <summary>An output file given by its full path.</summary>
        public CSVTargetDescriptor(DirectoryTargetContainer container, CSVTargetInstanceDescriptor profile, String fileLocation)
            : this(container, profile, Path.GetDirectoryName(fileLocation), Path.GetFileName(fileLocation))
        {
        }

        public override ITarget CreateTarget(String groupName, NameValueBagObject valueBag, ILogTarget logTarget)
        {
            // Each call makes a new TargetCSV, passing it the group name, value bag and log target
            // it was given.
            return new TargetCSV(this, Profile, groupName, valueBag, logTarget);
        }
    }
}
