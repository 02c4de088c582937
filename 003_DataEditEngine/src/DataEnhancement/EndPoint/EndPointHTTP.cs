/*
 * Sends one enhancement request per row over HTTP. The constructor fixes the verb and templates,
 * Initialise must run before Fetch to build the APICallPlayer with the orchestrator's proxy,
 * output paths and headers, and Close aborts it. Fetch fills the templates from the row's query
 * values through the shared token processor, then hands the request to FetchRetry, which retries
 * on API errors with a short growing delay.
 */
using System;
using WelmeLio.Core.Text.Serialisation.Scripting;
using DataEdit.Engine.DataEnhancement.Contract;
using DataEdit.Engine.DataEnhancement.Helper;
using DataEdit.Engine.DataEnhancement.Model;
using WelmeLio.Core.WEB;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.WEB.Common;
using WelmeLio.Core.WEB.Direct.API.Excpetions;
using WelmeLio.Core.WEB.Interface;
using System.Threading;

namespace DataEdit.Engine.DataEnhancement.EndPoint
{
    internal class EndPointHTTP : IEndPoint
    {
        #region Private Fields
        private readonly string _requestVerb;
        private readonly string _requestUrlTemplate;
        /// <summary>
        /// Stays empty unless the verb is POST.
        /// </summary>
        private readonly string _requestPayloadTemplate = string.Empty;
        private readonly TokenProcessor _tokenProcessor;

        private APICallPlayer _apiCallPlayer;
        #endregion

        #region Construction

        public EndPointHTTP(EnhancementDescriptor enhancementDescriptor, TokenProcessor tokenProcessor)
        {
            // Only GET or POST is kept.
            _requestVerb = CleanRequestVerb(enhancementDescriptor.RequestVerb);
            _requestUrlTemplate = enhancementDescriptor.RequestUrlTemplate;
            if(HasPayload())
            {
                _requestPayloadTemplate = enhancementDescriptor.RequestPayloadTemplate;
            }
            _tokenProcessor = tokenProcessor;
        }
        #endregion

        #region Public Methods
        public void Initialise(IOrchestrator orchestrator, IPlayer player)
        {
            // Calling Initialise again replaces the previous caller without aborting it.
            _apiCallPlayer = new APICallPlayer(120, null, orchestrator.ProxyConfig, player, orchestrator.OutputPaths);

            foreach(var item in orchestrator.RequestHeaders)
            {
                _apiCallPlayer.AdditionalHeaders.Add(item.Key,item.Value);
            }
        }

        public string[] Fetch(QueryData queryData, out string requestUrl)
        {
            string requestPayload = string.Empty;

            this._tokenProcessor.UpdateTokenSource(queryData.QueryValues);
            // The post-processor is reset to URL encoding on every call, because a POST fetch
            // leaves the payload encoder in place.
            this._tokenProcessor.PostProcessor = URLHelper.UrlEncode;

            requestUrl = this._tokenProcessor.ResolveStringTokens(_requestUrlTemplate, string.Empty);
            if (HasPayload())
            {
                this._tokenProcessor.PostProcessor = _apiCallPlayer.Player.ContentEncoder;
                requestPayload = this._tokenProcessor.ResolveStringTokens(_requestPayloadTemplate, string.Empty);
            }

            // Allows five retries, so up to six attempts are made.
            return FetchRetry(requestUrl, requestPayload, 5);
        }

        public void Close()
        {
            if(_apiCallPlayer != null)
            {
                _apiCallPlayer.Abort();
                _apiCallPlayer = null;
            }
        }

        /// <summary>
        /// Example: "post" becomes "POST", while "PUT", null and "" all become "GET".
        /// </summary>
        public static string CleanRequestVerb(string source)
        {
            if (string.IsNullOrEmpty(source))
            {
                return "GET";
            }

            if (source.ToUpper() == "POST")
            {
                return "POST";
            }

            return "GET";
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Only APIBaseException is retried; other exceptions propagate at once, and after
        /// retryCount retries the last API error is rethrown.
        /// </summary>
        private string[] FetchRetry(string requestUrl, string requestPayload, int retryCount)
        {
            int retryMade = 0;
            Random rng = new Random();

            while (true)
            {
                try
                {
                    // An empty resolved payload is sent without a body, even for POST.
                    if (string.IsNullOrEmpty(requestPayload))
                    {
                        return _apiCallPlayer.ExecuteAPI(_requestVerb, requestUrl);
                    }
                    else
                    {
                        return _apiCallPlayer.ExecuteAPI(_requestVerb, requestUrl, requestPayload);
                    }
                }
                catch (APIBaseException)
                {
                    if (retryMade >= retryCount)
                    {
                        throw;
                    }
                }

                retryMade++;
                // The delay is the retry number times 3 to 10 milliseconds; example: the third
                // retry sleeps between 9 and 30 ms.
                Thread.Sleep(retryMade * rng.Next(3, 11));
            }
        }

        private bool HasPayload()
        {
            return _requestVerb == "POST";
        }
        #endregion
    }
}
