using System;
using DataApp.Shared.Engine.Exchange.Stage;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using WelmeLio.Core.Architecture.Logging.Interface;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;

namespace DataApp.Shared.Engine.Exchange.Shaper.TargetGroup
{
    /// <summary>
    /// Keeps only the current group's output open: when the group name changes the output is
    /// closed and the next one opened, as for blocks of a row count that follow one another.
    /// </summary>
    public class TargetFactory_Rotary : TargetFactory_Base
    {
        private String _currentGroup;
        private ITarget _currentTarget;

        public TargetFactory_Rotary(ITargetDescriptor targetDescriptor, NameValueBagObject valueBag, ILogTarget logTarget)
            : base(targetDescriptor, valueBag, logTarget)
        {
        }

        public override ITarget ResolveTarget(StageColumnCollection schema, String groupName)
        {
            groupName ??= String.Empty;
            if (_currentTarget == null || !String.Equals(_currentGroup, groupName, StringComparison.CurrentCultureIgnoreCase))
            {
                _currentTarget?.Close(schema, true);
                _currentTarget = OpenTarget(schema, groupName);
                _currentGroup = groupName;
            }
            return _currentTarget;
        }

        public override void Finalise(StageColumnCollection schema, Boolean bSuccessful)
        {
            _currentTarget?.Close(schema, bSuccessful);
            _currentTarget = null;
            _currentGroup = null;
        }
    }
}
