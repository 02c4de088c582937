using System;
using System.IO;
using System.Linq;
using DataApp.Shared.Engine.Exchange.LoggerDescriptor.Interface;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using WelmeLio.Core.Architecture.Logging.Interface;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;

namespace DataApp.Shared.Engine.Exchange.Target.Descriptor
{
    /// <summary>
    /// What every target descriptor shares: container, location, item name and logger. A group
    /// (split output) is written to "name_group.ext".
    /// </summary>
    public abstract class TargetDescriptorBase : ITargetDescriptor
    {
        protected TargetDescriptorBase(ITargetContainerDescriptor container, String location, String name)
        {
            Container = container;
            Location = location;
            Name = name;
        }

        public String ID => String.IsNullOrEmpty(Location) ? Name : Location + "|" + Name;

        public String Name { get; }

        public String Location { get; }

        public virtual Boolean SupportPreview => true;

        /// <summary>Rows are split over one output per group (see DataCleanExecutor.GroupName).</summary>
        public Boolean SplitGroups { get; set; }

        public virtual Boolean SupportGroups => SplitGroups;

        /// <summary>The row selector whose picked rows go to its group (none: the first selector that sets a group name).</summary>
        public Guid? GroupSelectorID { get; set; }

        public ITargetContainerDescriptor Container { get; }

        ITargetInstanceDescriptor ITargetDescriptor.Profile => GetProfile();

        public ILoggerDescriptor Logger { get; set; }

        public abstract ITargetInstanceDescriptor GetProfile();

        public String CleanGroupName(String groupName)
        {
            Char[] invalid = Path.GetInvalidFileNameChars();
            return new String((groupName ?? String.Empty).Select(c => invalid.Contains(c) ? '_' : c).ToArray()).Trim();
        }

        /// <summary>The item written for a group ("" is the item itself).</summary>
        public String GroupItemName(String groupName)
        {
            String group = CleanGroupName(groupName);
            if (group.Length == 0)
            {
                return Name;
            }
            return Path.GetFileNameWithoutExtension(Name) + "_" + group + Path.GetExtension(Name);
        }

        public abstract ITarget CreateTarget(String groupName, NameValueBagObject valueBag, ILogTarget logTarget);

        public override String ToString()
        {
            return ID;
        }
    }
}
