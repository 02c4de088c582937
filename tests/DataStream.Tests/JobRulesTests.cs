using System;
using System.Collections.Generic;
using System.Linq;
using DataStream.Engine.Job;
using DataStream.Engine.Job.CleanerManagement;
using DataStream.Engine.Job.Constant;
using DataStream.Engine.Job.Events;
using DataStream.Engine.Job.Helper;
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
    /// <summary>What the Job editor rests on: change events and the undo of rules added, removed and moved.</summary>
    public class JobRulesTests
    {
        [Fact]
        public void RuleChangesAreHeardAndUndoneInBatches()
        {
            JobRules jobRules = JobRules.CreateNew(true);
            List<JobChangeAction> changes = new List<JobChangeAction>();
            jobRules.JobChanged += (sender, args) => changes.Add(args.Action);
            RuleSource_Directory first = new RuleSource_Directory();
            RuleSource_Directory second = new RuleSource_Directory();

            jobRules.EnterUndoBatch();
            jobRules.SourceContainers.Add(first);
            jobRules.SourceContainers.Add(second);
            jobRules.ExitUndoBatch();
            second.DirectoryPath = "in";
            jobRules.SourceContainers.MoveItem(1, DataStream.Engine.Job.Constant.Location.Up);

            Assert.True(jobRules.HasChanged());
            Assert.Equal(new[] { JobChangeAction.Add, JobChangeAction.Add, JobChangeAction.Change, JobChangeAction.Move }, changes);
            Assert.Same(jobRules, second.GetRootElement());

            jobRules.UndoBroker.UndoStack.Undo();
            Assert.Equal(new[] { first, second }, jobRules.SourceContainers);
            Assert.Same(second, jobRules.UndoBroker.UndoStack.Marker.GetElement());

            jobRules.UndoBroker.UndoStack.Undo();
            Assert.Empty(jobRules.SourceContainers);

            jobRules.UndoBroker.UndoStack.Redo();
            Assert.Equal(new[] { first, second }, jobRules.SourceContainers);
            Assert.Equal(1, second.Index);
        }

        /// <summary>
        /// Cut/copy and paste in the Job editor: the rules go on the clipboard as IJobRule[] JSON
        /// and come back as the same kinds of rule with their settings, into another Job; paste
        /// picks the editor's list view by the pasted rule's JobClass, the class of its list.
        /// </summary>
        [Fact]
        public void RulesCopiedAsJSONPasteIntoAnotherJob()
        {
            JobRules jobRules = JobRules.CreateNew(false);
            jobRules.SourceContainers.Add(new RuleSource_Directory { DirectoryPath = "in" });
            jobRules.OutputFormats.Add(new RuleFormat_CSV { FieldSeparate = ";", NameTemplate = "<%SourceName%>_out" });
            jobRules.CleanerReferences.Add(new CleanerReferenceEmbedded());
            IJobRule[] copied = { jobRules.SourceContainers[0], new RuleProfile_CSV(), jobRules.CleanerReferences[0], new RuleOutput_Directory(), jobRules.OutputFormats[0], new RuleLogger_File() };
            JobClass[] lists = { JobClass.SourceContainers, JobClass.SourceProfiles, JobClass.CleanerReferences, JobClass.OutputContainers, JobClass.OutputFormats, JobClass.OutputLoggers };

            IJobRule[] pasted = JSON.Decode<IJobRule[]>(JSON.Encode(copied));
            JobRules target = JobRules.CreateNew(false);
            Assert.Equal(lists, pasted.Select(rule => rule.JobClass));
            Assert.Equal(lists, pasted.Select(rule => target.GetJobClassContainer(rule).JobClass));
            foreach (IJobRule rule in pasted)
            {
                target.GetJobClassContainer(rule).Insert(0, rule);
            }

            Assert.Equal("in", Assert.IsType<RuleSource_Directory>(Assert.Single(target.SourceContainers)).DirectoryPath);
            RuleFormat_CSV format = Assert.IsType<RuleFormat_CSV>(Assert.Single(target.OutputFormats));
            Assert.Equal(";", format.FieldSeparate);
            Assert.Equal(copied[4].ID, format.ID);
            Assert.IsType<CleanerReferenceEmbedded>(Assert.Single(target.CleanerReferences));
            Assert.Equal("data_out.csv", format.TargetName(new ProcessorContext(null), "data.txt"));
        }

        /// <summary>
        /// The editor opens a Job made from a file through its new-Job path (InitialiseNew): the
        /// Job keeps the file's rules and gets no second, empty set; an empty Job gets the defaults.
        /// Neither opens with rules to undo.
        /// </summary>
        [Fact]
        public void NewJobDefaultsFillOnlyAnEmptyJob()
        {
            JobRules fromFile = JobCreation.FromFile("in/people.csv", true);
            JobCreation.InitialiseNew(fromFile);
            JobRules empty = JobRules.CreateNew(true);
            JobCreation.InitialiseNew(empty);

            Assert.Single(fromFile.SourceContainers);
            Assert.Single(fromFile.SourceProfiles);
            Assert.Single(fromFile.OutputContainers);
            Assert.Single(fromFile.OutputFormats);
            Assert.Single(empty.SourceContainers);
            Assert.False(fromFile.UndoBroker.UndoStack.CanUndo());
            Assert.False(empty.UndoBroker.UndoStack.CanUndo());
        }

        /// <summary>
        /// The quick Job links the file logger its type list picks through MakeAutomaticLinks: the
        /// format then logs to it, and once the logger is taken away the link goes with it.
        /// </summary>
        [Fact]
        public void AutomaticLinksJoinFormatsToTheLogger()
        {
            JobRules jobRules = JobRules.CreateNew(false);
            JobCreation.AddFile(jobRules, "in/people.csv", false);
            RuleLogger_File logger = new RuleLogger_File { DirectoryPath = "logs" };
            jobRules.OutputLoggers.Add(logger);

            jobRules.MakeAutomaticLinks();
            Assert.Equal(logger.ID, Assert.Single(jobRules.OutputFormats).LoggerID);

            jobRules.OutputLoggers.Remove(logger);
            jobRules.MakeAutomaticLinks();
            Assert.Null(Assert.Single(jobRules.OutputFormats).LoggerID);
        }

        /// <summary>A Job opened from its file, as the editor opens it, undoes a rule added to it.</summary>
        [Fact]
        public void JobOpenedFromItsFileUndoesAnAddedRule()
        {
            using TestFolder folder = new TestFolder();
            String file = folder.Combine("people.datajob");
            JobCreation.FromFile("in/people.csv", false).SaveAs(file);
            JobRules jobRules = JobRules.FromFile(file);

            jobRules.SourceContainers.Add(new RuleSource_Directory());
            jobRules.UndoBroker.UndoStack.Undo();

            Assert.Single(jobRules.SourceContainers);
        }
    }
}
