/*
 * Combinable bit flags for follow-up work; StructureChange combined with CheckDocument gives 0x9.
 */
using System;

namespace DataEdit.Engine.Actions.Constant.Execution
{
    [Flags]
    public enum RefreshFlags
    {
        None                = 0x0,

        StructureChange     = 0x1,
        RefreshClipboard    = 0x2,
        RefreshConfiguration = 0x4,
        CheckDocument       = 0x8,
        MemoryClean         = 0x10
    }
}
