using System;
using System.IO;
using System.Linq;
using DataApp.Shared.Engine.Exchange.Source.Descriptor;
using DataStream.Engine.Actions.Preview;
using DataStream.Engine.Job;
using static WelmeLio.Core.Architecture.Background;
using Xunit;

namespace DataStream.Tests
{
    /// <summary>The source-to-output list the GUI shows before a run (PreviewFindDescriptorsAction).</summary>
    public class PreviewTests
    {
        private static PreviewFindDescriptorsResult Preview(String jobJson)
        {
            JobRules jobRules = JobRules.FromJson(jobJson);
            return Messenger.Run<PreviewFindDescriptorsAction, PreviewFindDescriptorsParams, PreviewFindDescriptorsResult>(new PreviewFindDescriptorsParams { ProcessorExecutor = jobRules.CreateExecutor() });
        }

        [Fact]
        public void ListsEachSourceWithItsOutput()
        {
            using TestFolder folder = new TestFolder();
            folder.Write("in/a.csv", "N\n1\n");

            PreviewFindDescriptorsResult result = Preview(folder.DirectoryJob(folder.Combine("in"), folder.Combine("out")));

            Assert.Equal("a.csv>a.csv", String.Join(";", result.Result.Select(p => p.SourceName + ">" + p.TargetName)));
        }

        [Fact]
        public void AMissingSourceDirectoryIsListedAsAnError()
        {
            using TestFolder folder = new TestFolder();

            PreviewFindDescriptorsResult result = Preview(folder.DirectoryJob(folder.Combine("missing"), folder.Combine("out")));

            ErrorSourceDescriptor error = Assert.IsType<ErrorSourceDescriptor>(Assert.Single(result.Result).Source);
            Assert.IsType<DirectoryNotFoundException>(error.Error);
            Assert.Null(result.Result[0].Target);
        }
    }
}
