using System;
using DataApp.Shared.Engine.Scripting.Token.Constant;
using DataApp.Shared.Engine.Scripting.Token.Model;
using WelmeLio.Core.Text.Serialisation.Scripting;
using WelmeLio.Core.Text.Serialisation.Scripting.Parser;

namespace DataApp.Shared.Engine.Scripting.Token
{
    /// <summary>Makes the token processors of the cleaning areas, with their token sources.</summary>
    public static class TokenMacro
    {
        /// <summary>A processor of "&lt;%Source.Property%&gt;" templates with the area's sources (Rule: "Column" and "Row").</summary>
        public static TokenProcessor CreateExecution(TokenAreaClean area)
        {
            TokenResolverSources resolver = new TokenResolverSources();
            switch (area)
            {
                case TokenAreaClean.Rule:
                    resolver.AddSource("Column", new ColumnPresenter());
                    resolver.AddSource("Row", new RowPresenter());
                    break;
            }
            return new TokenProcessor(new TokenParserDirectASP(), resolver);
        }

        /// <summary>The processor's token source of that name (null when it has none of that type).</summary>
        public static T GetTokenSource<T>(TokenProcessor processor, String name) where T : class
        {
            return (processor.Resolver as TokenResolverSources)?.GetSource(name) as T;
        }
    }
}
