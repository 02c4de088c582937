/*
 * Hands out one output per group name and keeps each open until Finalise, so a group's rows may
 * arrive in any order. ResolveTarget opens an output through the base class's OpenTarget the first
 * time a name is seen and returns the same output afterwards. Finalise closes every output it
 * opened, then forgets them.
 */
using System;
using System.Collections.Generic;
using DataApp.Shared.Engine.Exchange.Stage;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using WelmeLio.Core.Architecture.Logging.Interface;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;

namespace DataApp.Shared.Engine.Exchange.Shaper.TargetGroup
{
    /// <summary>
    /// Keeps one output open per group name for the whole run, so rows of a group may come in any
    /// order (ratio buckets, column values).
    /// </summary>
    public class TargetFactory_Group : TargetFactory_Base
    {
        /// <summary>
        /// Names match with the current culture and ignoring case, so "North", "north" and "NORTH"
        /// share one output.
        /// </summary>
        private readonly Dictionary<String, ITarget> _targets = new Dictionary<String, ITarget>(StringComparer.CurrentCultureIgnoreCase);

        public TargetFactory_Group(ITargetDescriptor targetDescriptor, NameValueBagObject valueBag, ILogTarget logTarget)
            : base(targetDescriptor, valueBag, logTarget)
        {
        }

        public override ITarget ResolveTarget(StageColumnCollection schema, String groupName)
        {
            // A null name becomes the empty string, because Dictionary throws on a null key; null
            // and "" therefore share one output.
            groupName ??= String.Empty;
            if (!_targets.TryGetValue(groupName, out ITarget target))
            {
                target = OpenTarget(schema, groupName);
                _targets.Add(groupName, target);
            }
            return target;
        }

        /// <summary>
        /// Every output gets the same bSuccessful flag. Clearing afterwards means a later
        /// ResolveTarget opens fresh outputs rather than returning closed ones.
        /// </summary>
        public override void Finalise(StageColumnCollection schema, Boolean bSuccessful)
        {
            foreach (ITarget target in _targets.Values)
            {
                target.Close(schema, bSuccessful);
            }
            _targets.Clear();
        }
    }
}
