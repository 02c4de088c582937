using DataStream.Engine.Job.Constant;
using DataStream.Engine.Job.Rules;

namespace DataStream.Engine.Job.CleanerManagement
{
    /// <summary>A Job's list of Cleaners (embedded and external), told apart from its other rule lists by its type.</summary>
    public class CleanerReferenceCollection : JobRuleContainer<CleanerReference>
    {
        public CleanerReferenceCollection()
            : base(JobClass.CleanerReferences)
        {
        }
    }
}
