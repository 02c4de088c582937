using System;
using System.Collections.Generic;
using DataStream.Engine.Job;
using DataStream.Engine.Job.Events;
using DataStream.Engine.Job.Helper;
using DataStream.Engine.Job.Rules.SourceContainer.Containers;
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
    }
}
