using System;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules
{
    /// <summary>Where text is added to a cell.</summary>
    public enum TextPosition
    {
        End,
        Start
    }
}
