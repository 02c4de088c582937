using System;
using DataApp.Shared.Engine.Exchange.Target.Interface;

namespace DataApp.Shared.Engine.Exchange.Target.Descriptor
{
    /// <summary>A target descriptor with its typed profile (what the CSV, SQL table and text record outputs share).</summary>
    public abstract class TargetDescriptorBase<TProfile> : TargetDescriptorBase
        where TProfile : ITargetInstanceDescriptor
    {
        protected TargetDescriptorBase(ITargetContainerDescriptor container, TProfile profile, String location, String name)
            : base(container, location, name)
        {
            Profile = profile;
        }

        public TProfile Profile { get; }

        public override ITargetInstanceDescriptor GetProfile() => Profile;
    }
}
