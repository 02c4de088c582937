/*
 * Base of all source profiles, serialized with System.Text.Json polymorphism. A "$rule" property
 * names the concrete profile, for example "sql_table", and a derived type not listed here cannot
 * be written or read through this base. Each profile is tied to a source container by ContainerID.
 * It filters item names with Accepts and turns an accepted item into a descriptor with
 * CreateDescriptor.
 */
using System;
using System.Text.Json.Serialization;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataStream.Engine.Job.Constant;
using DataStream.Engine.Job.Rules.SourceProfile.Profiles;

namespace DataStream.Engine.Job.Rules.SourceProfile.Shared
{
    /// <summary>How the items of one source container (ContainerID) are read into records.</summary>
    [JsonPolymorphic(TypeDiscriminatorPropertyName = "$rule")]
    [JsonDerivedType(typeof(RuleProfile_CSV), "csv")]
    [JsonDerivedType(typeof(RuleProfile_Token), "token")]
    [JsonDerivedType(typeof(RuleProfile_XML), "xml")]
    [JsonDerivedType(typeof(RuleProfile_JSON), "json")]
    [JsonDerivedType(typeof(RuleProfile_HTMLTable), "html_table")]
    [JsonDerivedType(typeof(RuleProfile_SQLTable), "sql_table")]
    public abstract class RuleProfile_Base : JobRule_Base
    {
        private Guid? _containerID;

        /// <summary>
        /// Places every source profile in the SourceProfiles job class, whatever its concrete type.
        /// </summary>
        public override JobClass JobClass => JobClass.SourceProfiles;

        public Guid? ContainerID
        {
            get => _containerID;
            set => SetProperty(ref _containerID, value);
        }

        /// <summary>Whether the profile reads the item of that name.</summary>
        public virtual Boolean Accepts(String name)
        {
            // Accepts every name here; the text profiles narrow this to names matching their file
            // filter.
            return true;
        }

        /// <summary>
        /// location and name identify one item of the container; each profile builds the descriptor
        /// and instance type its reader needs.
        /// </summary>
        public abstract ISourceDescriptor CreateDescriptor(ProcessorContext context, ISourceContainerDescriptor container, String location, String name);
    }
}
