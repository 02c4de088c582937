/*
 * Abstract base for row-split shapes: each shape supplies a display type name and builds an
 * ITargetNamer from its own settings.
 */
using DataTools.Engine.Operation.Definition.Shared;
using DataTools.Engine.Operation.Executor.Interface;
using DataTools.Engine.Operation.Interface;

namespace DataTools.Engine.Operation.Definition.RowSplit;

public abstract class SplitShape_Base : OperationElement_Base
{
    protected SplitShape_Base()
    {
    }

    protected SplitShape_Base(IOperationDefinitionElement ruleElement) : base(ruleElement)
    {
    }

    protected SplitShape_Base(SplitShape_Base ruleCopy) : base(ruleCopy)
    {
    }

    public abstract string TypeName { get; }

    internal abstract ITargetNamer CreateNamer();
}
