using System;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules
{
    /// <summary>The letter cases a cell can be changed to.</summary>
    public enum TextCase
    {
        Upper,
        Lower,
        /// <summary>Every word starts with a capital.</summary>
        Title,
        /// <summary>The first letter is a capital, the rest lower case.</summary>
        Sentence
    }
}
