/*
 * Builds a preview list that pairs each resolved source file with each target file the job
 * executor resolves for it. One ProcessorContext wraps the executor and is passed to both resolve
 * calls. The pairs come back in resolution order through monitor.Result.
 */
using System.Collections.Generic;
using DataApp.Shared.Engine.Exchange.Model;
using DataStream.Engine.Job;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.Architecture.Interface;

namespace DataStream.Engine.Actions.Preview
{
    public class PreviewFindDescriptorsParams
    {
        public JobExecutor? ProcessorExecutor { get; set; }
    }

    public class PreviewFindDescriptorsResult
    {
        public List<FileCleanPreview> Result { get; set; }
    }

    public class PreviewFindDescriptorsAction : IAsynAction<PreviewFindDescriptorsParams, PreviewFindDescriptorsResult>
    {
        public PreviewFindDescriptorsAction()
        {
        }

        public void Initialise(Monitor<PreviewFindDescriptorsParams, PreviewFindDescriptorsResult> monitor)
        {
        }

        public void Execute(Monitor<PreviewFindDescriptorsParams, PreviewFindDescriptorsResult> monitor)
        {
            var result = new List<FileCleanPreview>();
            var processorExecutor = monitor.Parameter.ProcessorExecutor;
            var context = new ProcessorContext(processorExecutor);
            monitor.SetMessageTemplate(nameof(Strings.Processing));
            // Sources are resolved here with the flag set to true, whereas
            // CreateDescriptorTasksAction passes false; the effect of the flag lies inside
            // ResolveSources.
            foreach (var sourceFile in processorExecutor.ResolveSources(context, true))
            {
                var targetCount = 0;
                foreach (var outputFile in processorExecutor.ResolveTargets(context, sourceFile))
                {
                    result.Add(new FileCleanPreview(sourceFile, outputFile));
                    targetCount++;
                }

                // A source with no targets still gets one entry with a null target so that it
                // shows in the preview; a source with two targets gets two entries and no null
                // one.
                if (targetCount == 0)
                {
                    result.Add(new FileCleanPreview(sourceFile, null));
                }
            }

            monitor.Result = new PreviewFindDescriptorsResult()
            {
                Result = result
            };

            monitor.SetMessageTemplate(nameof(Strings.Processed));
        }

        public void Abandon()
        {
        }
    }
}
