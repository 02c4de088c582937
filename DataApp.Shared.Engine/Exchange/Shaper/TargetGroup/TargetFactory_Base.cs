using System;
using DataApp.Shared.Engine.Exchange.Shaper.Interface;
using DataApp.Shared.Engine.Exchange.Stage;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using WelmeLio.Core.Architecture.Logging.Interface;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;

namespace DataApp.Shared.Engine.Exchange.Shaper.TargetGroup
{
    /// <summary>
    /// What both factories share: the descriptor every group's output is made from, with the
    /// source's value bag and log.
    /// </summary>
    public abstract class TargetFactory_Base : ITargetFactory
    {
        private readonly ITargetDescriptor _targetDescriptor;
        private readonly NameValueBagObject _valueBag;
        private readonly ILogTarget _logTarget;

        protected TargetFactory_Base(ITargetDescriptor targetDescriptor, NameValueBagObject valueBag, ILogTarget logTarget)
        {
            _targetDescriptor = targetDescriptor;
            _valueBag = valueBag;
            _logTarget = logTarget;
        }

        public abstract ITarget ResolveTarget(StageColumnCollection schema, String groupName);

        public abstract void Finalise(StageColumnCollection schema, Boolean bSuccessful);

        /// <summary>
        /// Creates and opens the output of one group.
        /// </summary>
        protected ITarget OpenTarget(StageColumnCollection schema, String groupName)
        {
            ITarget target = _targetDescriptor.CreateTarget(groupName, _valueBag, _logTarget);
            target.Open(schema);
            return target;
        }
    }
}
