/*
 * Lists the blobs of an Azure Blob container as sources. ResolveSources expands Job variables in
 * the connection string and container name, then builds a client. It wraps the client in an
 * AzureBlobSourceContainer carrying this rule's ID. The blobs are listed, optionally under Prefix,
 * and each blob name the profile accepts becomes a descriptor. Because the method is an iterator,
 * nothing is created or listed until the caller enumerates it.
 */
using System;
using System.Collections.Generic;
using Azure.Storage.Blobs;
using Azure.Storage.Blobs.Models;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataStream.Engine.Job.Rules.SourceContainer.Shared;
using DataStream.Engine.Job.Rules.SourceProfile.Shared;
using DataStream.Engine.Job.SourceManagement;
using DataStream.Engine.Job.Rules.Model;

namespace DataStream.Engine.Job.Rules.SourceContainer.Containers
{
    /// <summary>The blobs of an Azure Blob container (those starting with Prefix, when given) that the profile reads, in name order.</summary>
    public class RuleSource_AzureBlob : RuleSource_Base
    {
        public RuleSource_AzureBlob()
        {
        }

        /// <summary>A new rule with the program's default settings.</summary>
        public RuleSource_AzureBlob(JobDefaultValues defaultValues)
            : this()
        {
        }

        private String _connectionString;
        private String _containerName;
        private String _prefix;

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

        public String Prefix
        {
            get => _prefix;
            set => SetProperty(ref _prefix, value);
        }

        public override Boolean CanExecute()
        {
            // Prefix is optional, so only the connection string and container name are required.
            return !String.IsNullOrWhiteSpace(ConnectionString) && !String.IsNullOrWhiteSpace(ContainerName);
        }

        public BlobContainerClient CreateClient(ProcessorContext context)
        {
            // Job variables are expanded in both values on every call.
            return new BlobContainerClient(context.ExpandVariables(ConnectionString), context.ExpandVariables(ContainerName));
        }

        public override IEnumerable<ISourceDescriptor> ResolveSources(ProcessorContext context, RuleProfile_Base profile)
        {
            // A new client is made each time the sources are resolved.
            BlobContainerClient client = CreateClient(context);
            AzureBlobSourceContainer container = new AzureBlobSourceContainer(client) { ContainerID = ID };
            // A null or empty Prefix passes null, which lists every blob; otherwise the expanded
            // Prefix narrows the listing.
            foreach (BlobItem blob in client.GetBlobs(BlobTraits.None, BlobStates.None, String.IsNullOrEmpty(Prefix) ? null : context.ExpandVariables(Prefix), System.Threading.CancellationToken.None))
            {
                // The full blob name is tested, including any "folder/" parts such as "in/a.csv".
                if (profile.Accepts(blob.Name))
                {
                    // The container name is the location and the full blob name is the item name.
                    yield return profile.CreateDescriptor(context, container, client.Name, blob.Name);
                }
            }
        }
    }
}
