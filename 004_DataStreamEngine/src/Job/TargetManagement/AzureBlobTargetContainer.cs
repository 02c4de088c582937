using System;
using System.IO;
using Azure.Storage.Blobs;
using DataApp.Shared.Engine.Exchange.Target.Interface;

namespace DataStream.Engine.Job.TargetManagement
{
    /// <summary>Items are blobs of an Azure Blob container (made when missing); a blob is uploaded when its stream is closed.</summary>
    public class AzureBlobTargetContainer : ITargetStreamContainer
    {
        /// <summary>Holds a blob's bytes and uploads them on Dispose (replacing the blob).</summary>
        private sealed class UploadStream : MemoryStream
        {
            private readonly BlobClient _blob;
            private Boolean _uploaded;

            public UploadStream(BlobClient blob)
            {
                _blob = blob;
            }

            protected override void Dispose(Boolean disposing)
            {
                if (disposing && !_uploaded)
                {
                    _uploaded = true;
                    Position = 0;
                    _blob.Upload(this, true);
                }
                base.Dispose(disposing);
            }
        }

        public AzureBlobTargetContainer(BlobContainerClient client)
        {
            Client = client;
        }

        public Guid? ContainerID { get; set; }

        public BlobContainerClient Client { get; }

        public Stream CreateStream(String location, String name)
        {
            Client.CreateIfNotExists();
            return new UploadStream(Client.GetBlobClient(name));
        }

        public void Delete(String location, String name)
        {
            Client.GetBlobClient(name).DeleteIfExists();
        }
    }
}
