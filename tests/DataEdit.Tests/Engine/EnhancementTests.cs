/*
 * Tests the remote fill command and the one-row preview fetch against an HTTP server that the
 * tests start on the loopback address. Each row's Name goes into the request URL, and the JSON
 * reply is read by slash-separated paths. The values at the mapped paths are written into columns,
 * and undoing the fill's capture clears everything written. The server is stopped once the command
 * returns and disposed at the end of each test.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using DataEdit.Engine.Actions.Constant.Activity;
using DataEdit.Engine.Actions.Direct.EditCell;
using DataEdit.Engine.Actions.Shared;
using DataEdit.Engine.DataEnhancement.Actions;
using DataEdit.Engine.DataEnhancement.Constant;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.WEB.Interface;
using WelmeLio.Core.WEB.Service;
using DataEdit.Engine.Document;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using Xunit;

namespace DataEdit.Tests.Engine
{
    /// <summary>
    /// Data enhancement: one HTTP call per row to a local server, the reply's paths written into
    /// columns, and the whole fill undone as one step.
    /// </summary>
    public class EnhancementTests
    {
        /// <summary>A local server on 127.0.0.1 answering each "?name=" request with a JSON reply about the name.</summary>
        private static HttpListener StartServer(out int port)
        {
            // Binding a TcpListener to port 0 lets the system pick a free port. The probe is then
            // stopped so the HttpListener can take that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            // Requests are served on a background task. GetContext blocks until the next request
            // and throws once the listener is stopped or disposed, which ends the loop.
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext request;
                    try { request = listener.GetContext(); } catch (HttpListenerException) { return; } catch (ObjectDisposedException) { return; } catch (InvalidOperationException) { return; }
                    string name = request.Request.QueryString["name"];
                    // The reply nests city and size under result, so its paths include result/city
                    // and result/size. Size is the length of the name, for example 4 for "Bo b".
                    byte[] body = Encoding.UTF8.GetBytes("{\"result\":{\"city\":\"City of " + name + "\",\"size\":" + name.Length + "}}");
                    request.Response.ContentType = "application/json";
                    request.Response.OutputStream.Write(body, 0, body.Length);
                    request.Response.Close();
                }
            });
            return listener;
        }

        [Fact]
        public void FillRemoteCallsTheServerPerRowAndWritesTheReplyPaths()
        {
            using HttpListener listener = StartServer(out int port);

            DataDocument document = TestData.Document(new[] { "Name", "City", "Size" },
                new[] { "Ann", "", "" }, new[] { "Bo b", "", "" }, new[] { "Cy", "", "" });
            View view = document.MainView.DataView;
            ActionContext context = TestData.Context(document, CellSelection.AllRange());
            Table table = document.DocumentTable;

            // <%Name%> is replaced for each row by that row's Name cell, and the reply's
            // result/city and result/size go into columns 1 and 2.
            CmdActionCellsFillRemote command = new CmdActionCellsFillRemote()
            {
                ApplyScope = EditScope.Document,
                RequestVerb = "get",
                RequestUrlTemplate = $"http://127.0.0.1:{port}/lookup?name=<%Name%>",
                RequestHeaders = new Dictionary<string, string>(),
                ExchangeDialect = Dialect.JSON,
                CostPerRow = 0.5m,
                ResultMap = new Dictionary<string, Column>() { { "result/city", table.Columns[1] }, { "result/size", table.Columns[2] } }
            };
            Assert.True(CmdActionCellsFillRemote.CanExecute(context, null));
            ActionCapture capture = TestData.RunAsync(command, context, null);
            listener.Stop();

            Assert.Equal("Ann,City of Ann,3|Bo b,City of Bo b,4|Cy,City of Cy,2", TestData.Text(view));
            // Three rows at 0.5 each come to 1.50 in the command's result message.
            Assert.Contains("Cost: 1.50", command.ResultMessage);

            // A single undo clears the filled cells of all three rows.
            capture.Undo();
            Assert.Equal("Ann,,|Bo b,,|Cy,,", TestData.Text(view));
        }

        [Fact]
        public void FillRemoteOnASelectionFillsOnlyTheSelectedRows()
        {
            using HttpListener listener = StartServer(out int port);

            DataDocument document = TestData.Document(new[] { "Name", "City" },
                new[] { "Ann", "" }, new[] { "Bo", "" }, new[] { "Cy", "" }, new[] { "Di", "" });
            Table table = document.DocumentTable;
            CmdActionCellsFillRemote command = new CmdActionCellsFillRemote()
            {
                ApplyScope = EditScope.Selection,
                RequestVerb = "get",
                RequestUrlTemplate = $"http://127.0.0.1:{port}/lookup?name=<%Name%>",
                RequestHeaders = new Dictionary<string, string>(),
                ExchangeDialect = Dialect.JSON,
                ResultMap = new Dictionary<string, Column>() { { "result/city", table.Columns[1] } }
            };
            // RowRange(1, 2) covers rows 1 and 2, Bo and Cy. With ApplyScope Selection, Ann and Di
            // get no request and stay empty.
            TestData.RunAsync(command, TestData.Context(document, CellSelection.RowRange(1, 2)), null);
            listener.Stop();

            Assert.Equal("Ann,|Bo,City of Bo|Cy,City of Cy|Di,", TestData.Text(document.MainView.DataView));
        }

        [Fact]
        public void PreviewFetchOfOneRowListsTheReplysPaths()
        {
            var services = ZoneApplication.Current.Services;
            // The service is registered only when it is absent, so this test runs whether or not
            // the application zone already has it.
            if (!services.IsRegistered<IInternetEnvironmentService>())
            {
                services.RegisterService<IInternetEnvironmentService, InternetEnvironmentService>(false);
            }
            using HttpListener listener = StartServer(out int port);

            // The single fetch takes its values from QueryValues rather than from a document row,
            // and the callback passed to Execute always returns true.
            FetchSingleActionResult result = new FetchSingleActionAction()
            {
                RequestVerb = "get",
                RequestUrlTemplate = $"http://127.0.0.1:{port}/lookup?name=<%Name%>",
                RequestHeaders = new Dictionary<string, string>(),
                ExchangeDialect = Dialect.JSON,
                QueryValues = new Dictionary<string, string>() { { "Name", "Bo b" } }
            }.Execute(() => true);
            listener.Stop();

            // The space in "Bo b" is sent as %20, and the result keeps the URL as it was
            // requested.
            Assert.Equal($"http://127.0.0.1:{port}/lookup?name=Bo%20b", result.RequestUrl);
            Assert.Equal(HttpStatusCode.OK, result.ResponseCode);
            Assert.Contains("result/city", result.ResponsePaths);
            Assert.Contains("result/size", result.ResponsePaths);
        }
    }
}
