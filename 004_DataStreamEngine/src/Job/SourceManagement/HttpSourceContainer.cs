/*
 * Opens web resources as source streams, sending a blocking GET for each descriptor's Location and
 * returning the response body.
 */
using System;
using System.IO;
using System.Net.Http;
using DataApp.Shared.Engine.Exchange.Source.Interface;

namespace DataStream.Engine.Job.SourceManagement
{
    /// <summary>Items are web resources; a descriptor's Location is the URL, fetched with GET.</summary>
    public class HttpSourceContainer : ISourceStreamContainer
    {
        /// <summary>
        /// Static, so one client serves every instance and request.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient();

        public Guid? ContainerID { get; set; }

        public Stream OpenStream(ISourceDescriptor descriptor)
        {
            // ResponseHeadersRead lets the call return once the headers arrive, so the body is
            // streamed rather than buffered; the calling thread blocks until then.
            HttpResponseMessage response = Client.GetAsync(descriptor.Location, HttpCompletionOption.ResponseHeadersRead).GetAwaiter().GetResult();
            // A non-success status throws HttpRequestException here, before any body is read.
            response.EnsureSuccessStatusCode();
            return response.Content.ReadAsStreamAsync().GetAwaiter().GetResult();
        }
    }
}
