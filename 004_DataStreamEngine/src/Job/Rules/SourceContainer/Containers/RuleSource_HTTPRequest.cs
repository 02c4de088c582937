/*
 * Builds one source per configured web resource, read over HTTP. ResolveSources skips resources
 * with a blank URL and expands Job variables in the rest, keeping list order. Each item is named
 * through WebResource.ItemName from the expanded URL. All descriptors share one
 * HttpSourceContainer carrying this rule's ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataStream.Engine.Job.Rules.SourceContainer.Model;
using DataStream.Engine.Job.Rules.SourceContainer.Shared;
using DataStream.Engine.Job.Rules.SourceProfile.Shared;
using DataStream.Engine.Job.SourceManagement;
using DataStream.Engine.Job.Rules.Model;

namespace DataStream.Engine.Job.Rules.SourceContainer.Containers
{
    /// <summary>Web resources fetched with HTTP GET, in list order; each is read with the profile.</summary>
    public class RuleSource_HTTPRequest : RuleSource_Base
    {
        public RuleSource_HTTPRequest()
        {
        }

        /// <summary>A new rule with the program's default settings.</summary>
        public RuleSource_HTTPRequest(JobDefaultValues defaultValues)
            : this()
        {
        }

        public JobRuleItemList<WebResource> WebResources { get; set; } = new JobRuleItemList<WebResource>();

        public override Boolean CanExecute()
        {
            // The rule can run if at least one resource has a non-blank URL.
            return WebResources.Any(r => !String.IsNullOrWhiteSpace(r.URL));
        }

        public override IEnumerable<ISourceDescriptor> ResolveSources(ProcessorContext context, RuleProfile_Base profile)
        {
            HttpSourceContainer container = new HttpSourceContainer { ContainerID = ID };
            foreach (WebResource resource in WebResources.Where(r => !String.IsNullOrWhiteSpace(r.URL)))
            {
                // Expanded before naming, so ItemName works on the final URL.
                String url = context.ExpandVariables(resource.URL);
                yield return profile.CreateDescriptor(context, container, url, resource.ItemName(url));
            }
        }
    }
}
