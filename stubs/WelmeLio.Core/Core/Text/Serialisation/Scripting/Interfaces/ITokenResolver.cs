// Replacement for the framework's token value source contract (WelmeLio.Core.Text.Serialisation.Scripting); called members only.
using System;
using System.Collections.Generic;

namespace WelmeLio.Core.Text.Serialisation.Scripting.Interfaces
{
    /// <summary>Gives the values of the tokens of a template by name.</summary>
    public interface ITokenResolver
    {
        /// <summary>The token's value, or null when the resolver does not know it.</summary>
        Object ResolveTokenValue(String strName);

        IEnumerable<String> ListTokenNames(Predicate<String> predicateFilter);
    }
}
