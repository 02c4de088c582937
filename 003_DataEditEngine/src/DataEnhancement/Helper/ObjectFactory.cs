/*
 * Builds the parts of an enhancement run and the lookups they share. CreatePlayerTask pairs an
 * HTTP endpoint, which has its own token processor, with a player chosen by dialect. Token
 * processors resolve tokens from a row dictionary through TokenResolverColumn, and
 * UpdateTokenSource swaps in a new row before each resolution. GenerateSourceMap parses the URL
 * and payload templates to map each token to a column, and MakeFocusedCellBlock captures a row
 * range limited to chosen columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataApp.Shared.Engine.Helper;
using DataEdit.Engine.DataEnhancement.Constant;
using DataEdit.Engine.DataEnhancement.Contract;
using DataEdit.Engine.DataEnhancement.EndPoint;
using DataEdit.Engine.DataEnhancement.Model;
using DataEdit.Engine.DataEnhancement.Player;
using DataEdit.Engine.DataEnhancement.Tasks;
using WelmeLio.Core.Text.Serialisation.Scripting;
using WelmeLio.Core.Text.Serialisation.Scripting.Parser;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

namespace DataEdit.Engine.DataEnhancement.Helper
{
    public static class ObjectFactory
    {
        #region Internal Methods

        internal static IPlayerTask CreatePlayerTask(EnhancementDescriptor enhancementDescriptor)
        {
            IPlayer player = CreatePlayer(enhancementDescriptor.ExchangeDialect);

            return new PlayerTask(CreateEndPoint(enhancementDescriptor), player);
        }

        internal static IPlayer CreatePlayer(Dialect dialect)
        {
            // A dialect with no case here falls back to JSON.
            switch (dialect)
            {
                case Dialect.JSON:
                    return new PlayerJSON();
                case Dialect.XLM:
                    return new PlayerXML();
                case Dialect.HTML:
                    return new PlayerHTML();
                default:
                    return new PlayerJSON();
            }
        }

        internal static EndPointHTTP CreateEndPoint(EnhancementDescriptor enhancementDescriptor)
        {
            return new EndPointHTTP(enhancementDescriptor, CreateProcessor());
        }

        internal static TokenProcessor CreateProcessor()
        {
            TokenParserDirectASP tokenParser = new TokenParserDirectASP();
            TokenResolverColumn tokenResolver = new TokenResolverColumn();
            TokenProcessor tokenProcessor = new TokenProcessor(tokenParser, tokenResolver);

            // GenerateSourceMap applies the same setting, so templates are parsed the same way
            // when mapping and when resolving.
            tokenParser.CleanWhiteSpace = false;

            return tokenProcessor;
        }

        /// <summary>
        /// Has an effect only when the resolver is a TokenResolverColumn; any other resolver is
        /// left alone, and the processor is returned for chaining.
        /// </summary>
        internal static TokenProcessor UpdateTokenSource(this TokenProcessor tokenProcessor, IDictionary<string, string> currentRow)
        {
            if (tokenProcessor.Resolver is TokenResolverColumn tokenResolver)
            {
                tokenResolver.Row = currentRow;
            }

            return tokenProcessor;
        }

        /// <summary>
        /// Keys are raw token texts from both templates; a token in both maps once, and a token
        /// that matches no column maps to null.
        /// </summary>
        public static Dictionary<string, Column> GenerateSourceMap(IColumnCollection columnCollection, string requestUrlTemplate, string requestPayloadTemplate)
        {
            Dictionary<string, Column> retMap = new Dictionary<string, Column>();
            ColumnNameParser nameParser = new ColumnNameParser();
            TokenParserDirectASP tokenParser = new TokenParserDirectASP();

            tokenParser.CleanWhiteSpace = false;
            if (!String.IsNullOrEmpty(requestUrlTemplate))
            {
                foreach (var part in tokenParser.GetStringParts(requestUrlTemplate).Where((part) => (part.PartType == WelmeLio.Core.Text.Serialisation.Scripting.Interfaces.ParsedPart.Type.Token)))
                {
                    retMap[part.Content] = ResolveTokenColumn(columnCollection, nameParser, part.Content);
                }
            }
            if (!String.IsNullOrEmpty(requestPayloadTemplate))
            {
                foreach (var part in tokenParser.GetStringParts(requestPayloadTemplate).Where((part) => (part.PartType == WelmeLio.Core.Text.Serialisation.Scripting.Interfaces.ParsedPart.Type.Token)))
                {
                    retMap[part.Content] = ResolveTokenColumn(columnCollection, nameParser, part.Content);
                }
            }

            return retMap;
        }

        /// <summary>
        /// An exact name match wins; otherwise the parsed form is tried, and any disposition other
        /// than the two handled leaves the index at -1.
        /// </summary>
        internal static Column ResolveTokenColumn(IColumnCollection columnCollection, ColumnNameParser nameParser, string strName)
        {
            if (string.IsNullOrEmpty(strName))
            {
                return null;
            }

            int colIndex = columnCollection.FindByName(strName);

            if ((colIndex == -1) && nameParser.ProcessName(strName))
            {
                switch (nameParser.ColumnDisposition)
                {
                    case ColumnNameParser.Disposition.NameOnly:
                        colIndex = columnCollection.FindByName(nameParser.ColumnName);
                        break;
                    case ColumnNameParser.Disposition.NumberOnly:
                        // Column numbers are 1-based; example: token number 3 becomes index 2.
                        colIndex = nameParser.ColumnNumber - 1;
                        break;
                }
            }

            // Out-of-range indexes, including -1, give null.
            if (columnCollection.IsIndexInRange(colIndex))
            {
                return columnCollection[colIndex];
            }

            return null;
        }

        public static CellBlock MakeFocusedCellBlock(View viewUpdate, int startRow, int endRow, HashSet<uint> columnIDs)
        {
            CellBlock cells = new CellBlock();
            // Only columns whose ID is in the set are captured, in the view's column order, over
            // rows startRow to endRow.
            CellIteratorView iterator = new CellIteratorView(viewUpdate, viewUpdate.Columns.Where((col) => columnIDs.Contains(col.ID)), startRow, endRow);

            cells.Capture(viewUpdate, iterator);
            // The block is reshaped into array form after capture.
            cells.UpdateShape(CellBlock.Shape.Array);

            return cells;
        }

        #endregion
    }
}
