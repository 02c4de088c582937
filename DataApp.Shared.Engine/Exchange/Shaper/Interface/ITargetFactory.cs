using System;
using DataApp.Shared.Engine.Exchange.Stage;
using DataApp.Shared.Engine.Exchange.Target.Interface;

namespace DataApp.Shared.Engine.Exchange.Shaper.Interface
{
    /// <summary>
    /// Hands out the open output for each group of rows that a split writes, and closes them all
    /// at the end.
    /// </summary>
    public interface ITargetFactory
    {
        /// <summary>
        /// The output for groupName, opened with the schema the first time the group is seen.
        /// </summary>
        ITarget ResolveTarget(StageColumnCollection schema, String groupName);

        /// <summary>
        /// Closes every output still open; bSuccessful false drops them.
        /// </summary>
        void Finalise(StageColumnCollection schema, Boolean bSuccessful);
    }
}
