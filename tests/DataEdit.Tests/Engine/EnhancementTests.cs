using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using DataEdit.Engine.Actions.Constant.Activity;
using DataEdit.Engine.Actions.Direct.EditCell;
using DataEdit.Engine.Actions.Shared;
using DataEdit.Engine.DataEnhancement.Constant;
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
        [Fact]
        public void FillRemoteCallsTheServerPerRowAndWritesTheReplyPaths()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            using HttpListener listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            Task server = Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext request;
                    try { request = listener.GetContext(); } catch (HttpListenerException) { return; } catch (ObjectDisposedException) { return; }
                    string name = request.Request.QueryString["name"];
                    byte[] body = Encoding.UTF8.GetBytes("{\"result\":{\"city\":\"City of " + name + "\",\"size\":" + name.Length + "}}");
                    request.Response.ContentType = "application/json";
                    request.Response.OutputStream.Write(body, 0, body.Length);
                    request.Response.Close();
                }
            });

            DataDocument document = TestData.Document(new[] { "Name", "City", "Size" },
                new[] { "Ann", "", "" }, new[] { "Bo b", "", "" }, new[] { "Cy", "", "" });
            View view = document.MainView.DataView;
            ActionContext context = TestData.Context(document, CellSelection.AllRange());
            Table table = document.DocumentTable;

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
            Assert.Contains("Cost: 1.50", command.ResultMessage);

            capture.Undo();
            Assert.Equal("Ann,,|Bo b,,|Cy,,", TestData.Text(view));
        }
    }
}
