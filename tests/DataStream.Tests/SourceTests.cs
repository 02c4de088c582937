/*
 * Runs each source kind end to end through the command-line runner. Each test writes a Job file
 * with TestFolder.Job, combining a source container, a source profile, a directory output
 * container and the CSV output format. It then checks the runner's text output and the CSV file
 * written under "out". The source kinds are text profiles over a directory, HTTP resources from a
 * local web server, a SQL table, and an Azure blob container served by a local Azurite emulator.
 * Every expected CSV file uses "\r\n" line ends, whatever line ends its input had.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Azure.Storage.Blobs;
using WelmeLio.Core.Data.FactorySql;
using WelmeLio.Core.Data.Persistance.Management;
using Xunit;

namespace DataStream.Tests
{
    /// <summary>Each source container and source profile runs from a Job file into CSV output.</summary>
    public class SourceTests
    {
        /// <summary>
        /// The output format rule's JSON members, shared by every test here.
        /// </summary>
        private const String CsvFormat = "\"$rule\": \"csv\"";

        /// <summary>
        /// Each case holds a file name, its content and the profile's JSON members, and all of them
        /// must yield the same two records. The second token case ends records with "#" instead of
        /// a newline. The XML case takes "name" from an attribute and "qty" from a child element.
        /// The first HTML case picks the second table, since TableIndex 1 passes over the one-cell
        /// table before it.
        /// </summary>
        [Theory]
        [InlineData("data.txt", "name|qty\r\npen|2\r\ncup|5\r\n", "\"$rule\": \"token\", \"FieldSeparator\": \"|\"")]
        [InlineData("data.txt", "name;qty#pen;2#cup;5#", "\"$rule\": \"token\", \"FieldSeparator\": \";\", \"RecordSeparator\": \"#\", \"RecordSeparateNewLine\": false")]
        [InlineData("data.xml", "<items><item name=\"pen\"><qty>2</qty></item><item name=\"cup\"><qty>5</qty></item></items>", "\"$rule\": \"xml\"")]
        [InlineData("data.json", "{ \"items\": [ { \"name\": \"pen\", \"qty\": 2 }, { \"name\": \"cup\", \"qty\": 5 } ] }", "\"$rule\": \"json\"")]
        [InlineData("data.html", "<table><tr><td>x</td></tr></table><table><tr><th>name</th><th>qty</th></tr><tr><td><b>pen</b></td><td>2</td></tr><tr><td>cup</td><td>5</td></tr></table>", "\"$rule\": \"html_table\", \"TableIndex\": 1, \"TextFile\": { \"HasHeader\": false, \"FileFilter\": \"*.html\" }")]
        // A table nested in a cell leaves the outer table whole.
        [InlineData("data.html", "<table><tr><th>name</th><th>qty</th></tr><tr><td>pen<table><tr><td></td></tr></table></td><td>2</td></tr><tr><td>cup</td><td>5</td></tr></table>", "\"$rule\": \"html_table\", \"TableIndex\": 0, \"TextFile\": { \"HasHeader\": false, \"FileFilter\": \"*.html\" }")]
        public void TextProfilesReadRecords(String fileName, String content, String profile)
        {
            using TestFolder folder = new TestFolder();
            // Only the input file goes under "in", so it is the sole file the directory container
            // lists.
            folder.Write(Path.Combine("in", fileName), content);
            // Write returns the Job file's full path, which is what the runner is given.
            String job = folder.Write("job.datajob", TestFolder.Job(TestFolder.DirectoryRule(folder.Combine("in")), profile, TestFolder.DirectoryRule(folder.Combine("out")), CsvFormat));

            String output = CommandLineRunner.Run(job);

            // The output is named after the source's base name with a .csv extension, and the
            // header is not counted among the 2 rows.
            Assert.Contains("data.csv - Processed 2 rows", output);
            Assert.Equal("name,qty\r\npen,2\r\ncup,5\r\n", File.ReadAllText(folder.Combine("out", "data.csv")));
        }

        [Fact]
        public void HttpRequestsAreRead()
        {
            using TestFolder folder = new TestFolder();
            using LocalWebServer server = new LocalWebServer(new Dictionary<String, String> { ["/stock.csv"] = "name,qty\npen,2\n" });
            // The server maps only "/stock.csv", so the second URL is requested from the same
            // server but has no content to serve.
            String source = "\"$rule\": \"http_request\", \"WebResources\": [ { \"URL\": " + TestFolder.Quote(server.BaseUrl + "stock.csv") + " }, { \"URL\": " + TestFolder.Quote(server.BaseUrl + "gone.csv") + " } ]";
            String job = folder.Write("job.datajob", TestFolder.Job(source, "\"$rule\": \"csv\"", TestFolder.DirectoryRule(folder.Combine("out")), CsvFormat));

            String output = CommandLineRunner.Run(job);

            // The unserved URL is reported in the output with a 404, while the served one is still
            // processed and written.
            Assert.Contains("stock.csv - Processed 1 rows", output);
            Assert.Contains("gone.csv - ", output);
            Assert.Contains("404", output);
            Assert.Equal("name,qty\r\npen,2\r\n", File.ReadAllText(folder.Combine("out", "stock.csv")));
        }

        [Fact]
        public void SqlServerTablesAreRead()
        {
            using TestFolder folder = new TestFolder();
            // This static setting is assigned before the DataSource below is created and opened.
            DataSource.LocalStoreDirectory = folder.Combine("sql");
            DataSource dataSource = new DataSource(new SqlDataObjectFactory(), "127.0.0.1", "Shop");
            using (var connection = dataSource.OpenConnection())
            using (var command = connection.CreateCommand())
            {
                // The second row stores NULL for qty, to show how a missing value is written.
                command.CommandText = "CREATE TABLE Stock (name TEXT, qty INTEGER); INSERT INTO Stock VALUES ('pen', 2), ('cup', NULL);";
                command.ExecuteNonQuery();
            }
            String source = "\"$rule\": \"sql_server\", \"ServerName\": \"127.0.0.1\", \"DataBaseName\": \"Shop\"";
            // The sql_table profile names the Stock table, and its output file takes the table's
            // name.
            String job = folder.Write("job.datajob", TestFolder.Job(source, "\"$rule\": \"sql_table\", \"Tables\": [ { \"TableName\": \"Stock\" } ]", TestFolder.DirectoryRule(folder.Combine("out")), CsvFormat));

            String output = CommandLineRunner.Run(job);

            Assert.Contains("Stock.csv - Processed 2 rows", output);
            // The NULL qty is written as an empty field, giving "cup,".
            Assert.Equal("name,qty\r\npen,2\r\ncup,\r\n", File.ReadAllText(folder.Combine("out", "Stock.csv")));
        }

        [Fact]
        public void AzureBlobContainerIsRead()
        {
            using TestFolder folder = new TestFolder();
            using AzuriteServer azurite = new AzuriteServer();
            // Creates a blob container named "input" on the emulator before the job runs.
            BlobContainerClient container = new BlobContainerClient(azurite.ConnectionString, "input");
            container.Create();
            container.UploadBlob("stock.csv", BinaryData.FromString("name,qty\npen,2\n"));
            // A non-CSV blob sits beside the CSV one in the same container.
            container.UploadBlob("notes.txt", BinaryData.FromString("not read"));
            String source = "\"$rule\": \"azure_blob\", \"ConnectionString\": " + TestFolder.Quote(azurite.ConnectionString) + ", \"ContainerName\": \"input\"";
            String job = folder.Write("job.datajob", TestFolder.Job(source, "\"$rule\": \"csv\"", TestFolder.DirectoryRule(folder.Combine("out")), CsvFormat));

            String output = CommandLineRunner.Run(job);

            // A count of one file shows that notes.txt was not processed with stock.csv.
            Assert.Contains("Processed 1 files:", output);
            Assert.Equal("name,qty\r\npen,2\r\n", File.ReadAllText(folder.Combine("out", "stock.csv")));
        }
    }
}
