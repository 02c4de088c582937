/*
 * Contracts for a remote fill. An endpoint is initialised with an orchestrator and a player,
 * fetches result strings for one QueryData, and reports the request URL it used. The orchestrator
 * supplies rows, headers, proxy settings and output paths, and takes per-row updates or errors;
 * the player handles content encoding and path extraction.
 */
using System;
using System.Collections.Generic;
using System.IO;
using WelmeLio.Core.WEB.Model;
using DataEdit.Engine.DataEnhancement.Helper;

namespace DataEdit.Engine.DataEnhancement.Contract
{
    interface IEndPoint
    {
        void Initialise(IOrchestrator orchestrator, IPlayer player);
        string[] Fetch(QueryData queryData, out string requestUrl);
        void Close();
    }

    interface IOrchestrator
    {
        ProxyConfig ProxyConfig { get; }
        Dictionary<string, string> RequestHeaders { get; }
        string[] OutputPaths { get; }
        bool NextRow(QueryData queryData);
        void Update(ulong rowID, string[] resultData);
        void Error(ulong rowID, Exception expError);
    }
    interface IPlayer
    {
        string ContentType { get; }
        Func<string, string> ContentEncoder { get; }
        string[] ExtractPaths(TextReader streamSource);
        string[] Process(TextReader streamSource, string[] outputPaths);
        string FormatResult(string result);
    }
}
