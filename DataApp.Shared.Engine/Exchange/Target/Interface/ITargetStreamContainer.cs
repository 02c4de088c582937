using System;
using System.IO;

namespace DataApp.Shared.Engine.Exchange.Target.Interface
{
    /// <summary>A container whose items are written as streams of bytes (files, blobs).</summary>
    public interface ITargetStreamContainer : ITargetContainerDescriptor
    {
        /// <summary>A new stream for the item; the item is stored when the stream is disposed.</summary>
        Stream CreateStream(String location, String name);

        /// <summary>Removes an item left unfinished.</summary>
        void Delete(String location, String name);
    }
}
