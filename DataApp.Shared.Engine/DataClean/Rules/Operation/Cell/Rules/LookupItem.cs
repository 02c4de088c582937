using System;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules
{
    /// <summary>One pair of a lookup: the text to find and what replaces it.</summary>
    public class LookupItem
    {
        public String Find { get; set; } = String.Empty;

        public String Replace { get; set; } = String.Empty;
    }
}
