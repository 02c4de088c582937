using System;
using System.IO;

namespace DataStream.Tests
{
    /// <summary>A new directory under the system's temporary directory, removed on Dispose.</summary>
    internal sealed class TestFolder : IDisposable
    {
        public TestFolder()
        {
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ds-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path);
        }

        public String Path { get; }

        public String Combine(params String[] parts)
        {
            return System.IO.Path.Combine(Path, System.IO.Path.Combine(parts));
        }

        /// <summary>Writes a file (making its directory) and returns its full path.</summary>
        public String Write(String relativePath, String content)
        {
            String file = Combine(relativePath);
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));
            File.WriteAllText(file, content);
            return file;
        }

        /// <summary>A Job of a directory of CSV files to a directory, as JSON, with extra rule lists spliced in.</summary>
        public String DirectoryJob(String inputDirectory, String outputDirectory, String fileFilter = "*.csv", String cleaners = "", String variables = "")
        {
            return "{ \"Variables\": [" + variables + "],"
                + " \"SourceContainers\": [ { \"$rule\": \"directory\", \"ID\": \"11111111-1111-1111-1111-111111111111\", \"DirectoryPath\": " + Quote(inputDirectory) + " } ],"
                + " \"SourceProfiles\": [ { \"$rule\": \"csv\", \"ContainerID\": \"11111111-1111-1111-1111-111111111111\", \"TextFile\": { \"FileFilter\": " + Quote(fileFilter) + " } } ],"
                + " \"CleanerReferences\": [" + cleaners + "],"
                + " \"OutputContainers\": [ { \"$rule\": \"directory\", \"ID\": \"22222222-2222-2222-2222-222222222222\", \"DirectoryPath\": " + Quote(outputDirectory) + " } ],"
                + " \"OutputFormats\": [ { \"$rule\": \"csv\", \"ContainerID\": \"22222222-2222-2222-2222-222222222222\" } ] }";
        }

        /// <summary>A Job of one source container and profile to one output container and format; each is the rule's JSON members.</summary>
        public static String Job(String sourceContainer, String sourceProfile, String outputContainer, String outputFormat, String outputLoggers = "")
        {
            return "{ \"SourceContainers\": [ { \"ID\": \"11111111-1111-1111-1111-111111111111\", " + sourceContainer + " } ],"
                + " \"SourceProfiles\": [ { \"ContainerID\": \"11111111-1111-1111-1111-111111111111\", " + sourceProfile + " } ],"
                + " \"OutputContainers\": [ { \"ID\": \"22222222-2222-2222-2222-222222222222\", " + outputContainer + " } ],"
                + " \"OutputFormats\": [ { \"ContainerID\": \"22222222-2222-2222-2222-222222222222\", " + outputFormat + " } ],"
                + " \"OutputLoggers\": [" + outputLoggers + "] }";
        }

        /// <summary>The JSON members of a directory container rule.</summary>
        public static String DirectoryRule(String directory)
        {
            return "\"$rule\": \"directory\", \"DirectoryPath\": " + Quote(directory);
        }

        public static String Quote(String text)
        {
            return System.Text.Json.JsonSerializer.Serialize(text);
        }

        public void Dispose()
        {
            try
            {
                Directory.Delete(Path, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
