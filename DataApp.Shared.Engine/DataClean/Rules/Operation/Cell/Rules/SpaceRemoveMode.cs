using System;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules
{
    /// <summary>Which spaces are removed from a cell.</summary>
    public enum SpaceRemoveMode
    {
        /// <summary>Leading and trailing white space.</summary>
        Trim,
        /// <summary>Trim, and runs of white space inside become one space.</summary>
        Collapse,
        /// <summary>Every white space character.</summary>
        All
    }
}
