/*
 * Two analysis actions for data enhancement, each run through Execute with a predicate that
 * reports whether work should continue. FetchPreviewActionAction copies its request settings into
 * an EnhancementDescriptor and runs the orchestrator over every row of a preview cell block, then
 * hands that block back with its top row. FetchSingleActionAction builds one request from URL and
 * payload templates filled from QueryValues, sends it through an APICallPlayer, and returns the
 * request with the response code, the response text and the paths found in it. Failures from the
 * call are caught and turned into result fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DataEdit.Engine.AsyncOperations.DocumentAnalyser.Interface;
using DataEdit.Engine.DataEnhancement.Constant;
using DataEdit.Engine.DataEnhancement.Contract;
using DataEdit.Engine.DataEnhancement.EndPoint;
using DataEdit.Engine.DataEnhancement.Helper;
using DataEdit.Engine.DataEnhancement.Model;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Capture;
using DataEdit.Engine.Actions.Shared;
using DataEdit.Engine.Actions.Helper;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.Text.Serialisation.Scripting;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.WEB.Common;
using WelmeLio.Core.WEB.Interface;

namespace DataEdit.Engine.DataEnhancement.Actions
{
    #region FetchPreviewActionResult
    /// <summary>
    /// Carries the preview block back to the caller together with the row it starts at.
    /// </summary>
    public class FetchPreviewActionResult
    {
        public FetchPreviewActionResult()
        {
        }
        #region Public Properties
        public int TopRow { get; set; }
        public CellBlock PreviewCells { get; set; }

        #endregion

    }
    #endregion

    #region FetchPreviewActionAction
    /// <summary>
    /// Runs a full enhancement pass over a small preview block with the same settings as a real
    /// run.
    /// </summary>
    public class FetchPreviewActionAction : IAnalysisAction<FetchPreviewActionResult>
    {
        #region Public Properties

        public string RequestVerb { get; set; }

        public string RequestUrlTemplate { get; set; }

        public Dictionary<string, string> RequestHeaders { get; set; }

        public string RequestPayloadTemplate { get; set; }

        public Dialect ExchangeDialect { get; set; }

        public bool SkipFilled { get; set; }

        /// <summary>
        /// Passed through unchanged into the result.
        /// </summary>
        public int TopRow { get; set; }
        public CellBlock PreviewCells { get; set; }

        /// <summary>
        /// Maps result paths to the columns that receive them; it is copied into the descriptor.
        /// </summary>
        public Dictionary<string, Column> ResultMap { get; set; }


        #endregion

        #region IAnalysisAction<FetchPreviewActionResult> Members
        public FetchPreviewActionResult Execute(Func<bool> funcRunning)
        {
            int startRow = 0;
            // Covers every row of the block; an empty block gives an end row of -1.
            int endRow = this.PreviewCells.Rows.Count - 1;

            // The manager is disposed as soon as the pass ends.
            using (OrchestratorManager orchestratorManager = new OrchestratorManager(true))
            {
                EnhancementDescriptor enhancementDescriptor = new EnhancementDescriptor()
                {
                    RequestVerb = RequestVerb,
                    RequestUrlTemplate = RequestUrlTemplate,
                    RequestPayloadTemplate = RequestPayloadTemplate,
                    ExchangeDialect = ExchangeDialect,
                    SkipFilled = SkipFilled
                };

                enhancementDescriptor.UpdateHeaders(RequestHeaders);
                enhancementDescriptor.UpdateMap(ResultMap);

                orchestratorManager.Initialise(PreviewCells, enhancementDescriptor);

                // MonitorEmpty wraps the running predicate, so cancelling the caller ends the
                // pass.
                orchestratorManager.Execute(startRow, endRow, new MonitorEmpty(funcRunning));
            }

            // The same CellBlock instance given to the orchestrator is returned, so whatever the
            // pass placed in it reaches the caller.
            return new FetchPreviewActionResult() { TopRow = this.TopRow, PreviewCells = this.PreviewCells };
        }



        #endregion

    }
    #endregion

    #region FetchSingleActionResult
    /// <summary>
    /// ResponseCode is OK on success, the server's status on a response error, and null on a
    /// transport error; ResponsePaths is only filled on success.
    /// </summary>
    public class FetchSingleActionResult
    {
        #region Construction
        public FetchSingleActionResult()
        {
        }
        #endregion

        public string RequestVerb { get; set; }
        public string RequestUrl { get; set; }
        public IDictionary<string,string> RequestHeaders { get; set; }
        public string RequestPayload { get; set; }
        public System.Net.HttpStatusCode? ResponseCode { get; set; }
        public string ResponsePayload { get; set; }
        public string[] ResponsePaths { get; set; }
    }
    #endregion

    #region FetchSingleActionAction
    /// <summary>
    /// Sends a single request to show what the endpoint returns for one set of values.
    /// </summary>
    public class FetchSingleActionAction : IAnalysisAction<FetchSingleActionResult>
    {
        #region Public Properties

        public string RequestVerb { get; set; }

        public string RequestUrlTemplate { get; set; }

        public IDictionary<string, string> RequestHeaders { get; set; }

        public string RequestPayloadTemplate { get; set; }

        public Dialect ExchangeDialect { get; set; }

        /// <summary>
        /// Token names and values used to fill both templates.
        /// </summary>
        public IDictionary<string, string> QueryValues { get; set; }

        #endregion

        #region IAnalysisAction<FetchSingleActionResult> Members
        public FetchSingleActionResult Execute(Func<bool> funcRunning)
        {
            IInternetEnvironmentService internetService = ZoneApplication.Current.Services.TryLocate<IInternetEnvironmentService>();
            TokenProcessor tokenProcessor = ObjectFactory.CreateProcessor();
            IPlayer player = ObjectFactory.CreatePlayer(ExchangeDialect);
            APICallPlayer apiCaller;
            string requestUrl;
            string requestPayload = string.Empty;
            System.Net.HttpStatusCode? resultCode = null;
            string resultPayload = string.Empty;
            string[] resultPaths = null;

            // The caller gets the environment's proxy settings and every configured header, but no
            // output paths, since only raw text is read.
            apiCaller = this.CreateCaller(internetService.ProxyConfig, RequestHeaders, player);

            tokenProcessor.UpdateTokenSource(QueryValues);
            // Values put into the URL are URL-encoded.
            tokenProcessor.PostProcessor = URLHelper.UrlEncode;

            requestUrl = tokenProcessor.ResolveStringTokens(RequestUrlTemplate, string.Empty);
            if (HasPayload(RequestVerb))
            {
                // Values put into the payload use the player's content encoding; this only happens
                // for POST.
                tokenProcessor.PostProcessor = player.ContentEncoder;
                requestPayload = tokenProcessor.ResolveStringTokens(RequestPayloadTemplate, string.Empty);
            }

            try
            {
                if (HasPayload(RequestVerb))
                {
                    resultPayload = apiCaller.ExecuteRaw(RequestVerb, requestUrl, requestPayload);
                }
                else
                {
                    resultPayload = apiCaller.ExecuteRaw(RequestVerb, requestUrl);
                }

                using (TextReader responseReader = new StringReader(resultPayload))
                {
                    // Paths are taken from the raw response before it is formatted for display.
                    resultPaths = player.ExtractPaths(responseReader);
                }

                // The code is set only after the call and path extraction both succeed.
                resultCode = System.Net.HttpStatusCode.OK;
                resultPayload = player.FormatResult(resultPayload);
            }
            catch (WelmeLio.Core.WEB.Direct.API.Excpetions.APIResponseException eResponse)
            {
                // The server answered with an error, so its status and body are kept.
                resultCode = eResponse.StatusCode;
                resultPayload = eResponse.Response;
            }
            catch (WelmeLio.Core.WEB.Direct.API.Excpetions.APITransportException eTransport)
            {
                // No answer arrived, so the code stays null and the payload holds the inner
                // exception text, or null if there is none.
                resultPayload = eTransport.InnerException?.ToString();
            }

            return new FetchSingleActionResult()
            {
                RequestVerb = this.RequestVerb,
                RequestUrl = requestUrl,
                RequestHeaders = this.RequestHeaders,
                RequestPayload = requestPayload,
                ResponseCode = resultCode,
                ResponsePayload = resultPayload,
                ResponsePaths = resultPaths
            };
        }

        /// <summary>
        /// The timeout is 120 and no output paths are set; each header is added to
        /// AdditionalHeaders.
        /// </summary>
        private APICallPlayer CreateCaller(WelmeLio.Core.WEB.Model.ProxyConfig proxyConfig, IDictionary<string,string> requestHeaders, IPlayer player)
        {
            APICallPlayer apiCaller = new APICallPlayer(120, null, proxyConfig, player, null);

            foreach (var item in requestHeaders)
            {
                apiCaller.AdditionalHeaders.Add(item.Key, item.Value);
            }

            return apiCaller;
        }


        /// <summary>
        /// Matches "POST" exactly, since this action does not normalise the verb, so "post" sends
        /// no payload.
        /// </summary>
        private bool HasPayload(string requestVerb)
        {
            return requestVerb == "POST";
        }
        #endregion

    }
    #endregion

}
