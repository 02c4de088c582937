using System;
using System.IO;
using Xunit;

namespace DataStream.Tests
{
    /// <summary>Issue 21: the HTML table source reads its table through HtmlAgilityPack.</summary>
    public class HtmlTableSourceTests
    {
        [Fact]
        public void ATableNestedInACellLeavesTheOuterTableWhole()
        {
            using TestFolder folder = new TestFolder();
            folder.Write(Path.Combine("in", "data.html"), "<table><tr><th>name</th><th>notes</th></tr><tr><td>pen</td><td><table><tr><td>blue</td><td>ink</td></tr></table></td></tr><tr><td>cup</td><td>-</td></tr></table>");
            String profile = "\"$rule\": \"html_table\", \"TableIndex\": 0, \"TextFile\": { \"HasHeader\": false, \"FileFilter\": \"*.html\" }";
            String job = folder.Write("job.datajob", TestFolder.Job(TestFolder.DirectoryRule(folder.Combine("in")), profile, TestFolder.DirectoryRule(folder.Combine("out")), "\"$rule\": \"csv\""));

            String output = CommandLineRunner.Run(job);

            Assert.Contains("data.csv - Processed 2 rows", output);
            Assert.Equal("name,notes\r\npen,blue ink\r\ncup,-\r\n", File.ReadAllText(folder.Combine("out", "data.csv")));
        }
    }
}
