using DataApp.Shared.Engine.Exchange.Target.Interface;

namespace DataStream.Engine.Job.Processors.Interface
{
    //-----------------------------------------------------------------------
    public interface IContainerTarget
    {
        /// <summary>
        /// The container the Job's outputs are written to.
        /// </summary>
        ITargetContainerDescriptor CreateTargetContainer(ProcessorContext context);
    }
}
