using System;
using System.IO;
using Azure.Storage.Blobs;
using DataApp.Shared.Engine.Exchange.Source.Interface;

namespace DataStream.Engine.Job.SourceManagement
{
    /// <summary>Items are the blobs of an Azure Blob container; a descriptor's Name is the blob name.</summary>
    public class AzureBlobSourceContainer : ISourceStreamContainer
    {
        public AzureBlobSourceContainer(BlobContainerClient client)
        {
            Client = client;
        }

        public Guid? ContainerID { get; set; }

        public BlobContainerClient Client { get; }

        public Stream OpenStream(ISourceDescriptor descriptor)
        {
            return Client.GetBlobClient(descriptor.Name).OpenRead();
        }
    }
}
