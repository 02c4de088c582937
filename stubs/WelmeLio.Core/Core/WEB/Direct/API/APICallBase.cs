// Replacement for the framework's HTTP call base (WelmeLio.Core.WEB.Direct.API), built on HttpClient; called members only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using WelmeLio.Core.WEB.Direct.API.Excpetions;
using WelmeLio.Core.WEB.Direct.API.Interface;
using WelmeLio.Core.WEB.Model;

namespace WelmeLio.Core.WEB.Direct.API
{
    /// <summary>
    /// Sends one HTTP request: the writer callback supplies the body, the reader callback receives
    /// the reply. An unsuccessful status throws APIResponseException, a network failure or
    /// timeout APITransportException.
    /// </summary>
    public abstract class APICallBase
    {
        private readonly HttpClient _client;
        private readonly IAPIErrorProcessor _errorProcessor;
        private CancellationTokenSource _cancel = new CancellationTokenSource();

        protected APICallBase(int nTimeOut, IAPIErrorProcessor errorProcessor, ProxyConfig proxyConfig)
        {
            _errorProcessor = errorProcessor;
            HttpClientHandler handler = new HttpClientHandler();
            if (!string.IsNullOrEmpty(proxyConfig?.Address))
            {
                WebProxy proxy = new WebProxy(proxyConfig.Address);
                if (!string.IsNullOrEmpty(proxyConfig.UserName))
                {
                    proxy.Credentials = new NetworkCredential(proxyConfig.UserName, proxyConfig.Password);
                }
                handler.Proxy = proxy;
                handler.UseProxy = true;
            }
            _client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(nTimeOut) };
        }

        /// <summary>Headers sent with every request.</summary>
        public Dictionary<string, string> AdditionalHeaders { get; } = new Dictionary<string, string>();

        /// <summary>A page request asks for any content rather than the API content type.</summary>
        public virtual bool IsPageRequest => false;

        protected virtual string RequestContentType => "application/json";

        protected virtual string AcceptContentType => RequestContentType;

        protected void ExecuteText(string strVerb, string strURL, Action<TextWriter> writeRequest, Action<TextReader> readResponse)
        {
            using (HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(strVerb ?? "GET"), strURL))
            {
                request.Headers.Accept.ParseAdd(IsPageRequest ? "*/*" : AcceptContentType);
                foreach (KeyValuePair<string, string> header in AdditionalHeaders)
                {
                    request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
                if (writeRequest != null)
                {
                    StringWriter writer = new StringWriter();
                    writeRequest(writer);
                    request.Content = new StringContent(writer.ToString(), Encoding.UTF8);
                    request.Content.Headers.ContentType = new MediaTypeHeaderValue(RequestContentType) { CharSet = "utf-8" };
                }

                HttpResponseMessage response;
                string body;
                try
                {
                    response = _client.Send(request, HttpCompletionOption.ResponseContentRead, _cancel.Token);
                    using (StreamReader reader = new StreamReader(response.Content.ReadAsStream(), Encoding.UTF8, true))
                    {
                        body = reader.ReadToEnd();
                    }
                }
                catch (Exception exception) when (exception is HttpRequestException || exception is OperationCanceledException || exception is IOException)
                {
                    throw new APITransportException(exception);
                }

                using (response)
                {
                    if (!response.IsSuccessStatusCode)
                    {
                        Exception error = _errorProcessor?.ProcessError(response.StatusCode, body);
                        throw error ?? new APIResponseException(response.StatusCode, body);
                    }
                }
                readResponse?.Invoke(new StringReader(body));
            }
        }

        /// <summary>Cancels any call in progress; later calls start afresh.</summary>
        public void Abort()
        {
            _cancel.Cancel();
            _cancel = new CancellationTokenSource();
        }
    }
}
