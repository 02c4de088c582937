using System.Collections.Generic;
using DataEdit.Engine.DataEnhancement.Helper;
using DataEdit.Engine.Document;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using Xunit;

namespace DataEdit.Tests.Engine
{
    /// <summary>
    /// The "&lt;%Column%&gt;" templates: the token parser hands the tokens, not the text around them,
    /// to the engine's column map (the Fill Expression panel brackets the same parts as columns).
    /// </summary>
    public class TemplateTokenTests
    {
        [Fact]
        public void SourceMapTakesTheTokensAsColumnsAndLeavesTheTextOut()
        {
            DataDocument document = TestData.Document(new[] { "Name", "Amount" }, new[] { "Ann", "3" });

            Dictionary<string, Column> map = ObjectFactory.GenerateSourceMap(document.MainView.DataView.Columns,
                "<%Amount%> * 2", "{\"n\":\"<%Name%>\",\"x\":\"<%Missing%>\"}");

            Assert.Equal(new[] { "Amount", "Name", "Missing" }, map.Keys);
            Assert.Equal("Amount", map["Amount"].Name);
            Assert.Equal("Name", map["Name"].Name);
            Assert.Null(map["Missing"]);
        }
    }
}
