/*
 * Describes a Job's output to an Azure Blob Storage container by a connection string and a
 * container name. Both settings may hold Job variables, which are expanded when the target
 * container is made. The container name goes through ResolveLocation in both places, so the
 * reported location and the one written to agree. The rule counts as executable only when both
 * settings are non-blank.
 */
using System;
using Azure.Storage.Blobs;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using DataStream.Engine.Job.Rules.OutputContainer.Shared;
using DataStream.Engine.Job.TargetManagement;
using DataStream.Engine.Job.Rules.Model;

namespace DataStream.Engine.Job.Rules.OutputContainer.Containers
{
    /// <summary>Writes blobs to an Azure Blob container (made when it does not exist).</summary>
    public class RuleOutput_AzureBlob : RuleOutput_Base
    {
        public RuleOutput_AzureBlob()
        {
        }

        /// <summary>A new rule with the program's default settings.</summary>
        public RuleOutput_AzureBlob(JobDefaultValues defaultValues)
            : this()
        {
        }

        private String _connectionString;
        private String _containerName;

        public String ConnectionString
        {
            get => _connectionString;
            set => SetProperty(ref _connectionString, value);
        }

        public String ContainerName
        {
            get => _containerName;
            set => SetProperty(ref _containerName, value);
        }

        public override Boolean CanExecute()
        {
            return !String.IsNullOrWhiteSpace(ConnectionString) && !String.IsNullOrWhiteSpace(ContainerName);
        }

        public override ITargetContainerDescriptor CreateTargetContainer(ProcessorContext context)
        {
            // The SDK client is only constructed here, which does not contact the storage service;
            // the container is given the rule's ID as its ContainerID.
            return new AzureBlobTargetContainer(new BlobContainerClient(context.ExpandVariables(ConnectionString), ResolveLocation(context))) { ContainerID = ID };
        }

        public override String ResolveLocation(ProcessorContext context)
        {
            // Job variables are expanded: "data-<%Env%>" with Env set to "prod" gives "data-prod",
            // while a placeholder with no matching variable stays as written.
            return context.ExpandVariables(ContainerName);
        }
    }
}
