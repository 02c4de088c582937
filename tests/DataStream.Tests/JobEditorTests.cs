using System.Linq;
using DataStream.Engine.Job;
using DataStream.Engine.Job.CleanerManagement;
using DataStream.Engine.Job.Constant;
using DataStream.Engine.Job.Interface;
using DataStream.Engine.Job.Rules.OutputContainer.Containers;
using DataStream.Engine.Job.Rules.OutputFormat.Formatters;
using DataStream.Engine.Job.Rules.OutputLogger.Loggers;
using DataStream.Engine.Job.Rules.SourceContainer.Containers;
using DataStream.Engine.Job.Rules.SourceProfile.Profiles;
using WelmeLio.Core.Text.SerialObject.SerialJSON;
using Xunit;

namespace DataStream.Tests
{
    /// <summary>The engine calls behind the Job editor's paste and move buttons.</summary>
    public class JobEditorTests
    {
        /// <summary>Paste picks the editor's list view by the pasted rule's JobClass: it is the class of the list the rule goes into.</summary>
        [Fact]
        public void PastedRulesReportTheClassOfTheirList()
        {
            JobRules jobRules = JobRules.CreateNew(false);
            IJobRule[] copied = { new RuleSource_Directory(), new RuleProfile_CSV(), new CleanerReferenceExternal(), new RuleOutput_Directory(), new RuleFormat_CSV(), new RuleLogger_File() };
            JobClass[] lists = { JobClass.SourceContainers, JobClass.SourceProfiles, JobClass.CleanerReferences, JobClass.OutputContainers, JobClass.OutputFormats, JobClass.OutputLoggers };

            IJobRule[] pasted = JSON.Decode<IJobRule[]>(JSON.Encode(copied));

            Assert.Equal(lists, pasted.Select(rule => rule.JobClass));
            Assert.Equal(lists, pasted.Select(rule => jobRules.GetJobClassContainer(rule).JobClass));
        }

        /// <summary>Move Up / Move Down call MoveItem(index, -1 / 1) on the rule's list: one place, undone in place.</summary>
        [Fact]
        public void MoveUpAndDownMoveOnePlace()
        {
            JobRules jobRules = JobRules.CreateNew(true);
            RuleSource_Directory[] rules = Enumerable.Range(0, 4).Select(index => new RuleSource_Directory { DirectoryPath = "ABCD"[index].ToString() }).ToArray();
            foreach (RuleSource_Directory rule in rules)
            {
                jobRules.SourceContainers.Add(rule);
            }
            string Order() => string.Concat(jobRules.SourceContainers.Select(rule => ((RuleSource_Directory)rule).DirectoryPath));

            rules[2].GetContainer().MoveItem(2, -1);
            Assert.Equal("ACBD", Order());
            rules[2].GetContainer().MoveItem(1, 1);
            rules[2].GetContainer().MoveItem(2, 1);
            Assert.Equal("ABDC", Order());
            rules[0].GetContainer().MoveItem(0, -1);
            Assert.Equal("ABDC", Order());
            jobRules.UndoBroker.UndoStack.Undo();
            Assert.Equal("ABCD", Order());
        }
    }
}
