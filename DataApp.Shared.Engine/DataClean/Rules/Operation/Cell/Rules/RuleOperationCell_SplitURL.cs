using System;
using System.Collections.Generic;
using System.Linq;
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules
{
    /// <summary>
    /// Splits a URL into Scheme, Host, Port, Path, Query and Fragment columns (added after the
    /// source columns). A cell that is no absolute URL gives empty parts. The cell itself is left
    /// as it is.
    /// </summary>
    public class RuleOperationCell_SplitURL : RuleOperationCell_Base
    {
        public override RuleTypeOperatorCell RuleType => RuleTypeOperatorCell.OperatorCellSplitURL;

        private static readonly String[] Parts = { "Scheme", "Host", "Port", "Path", "Query", "Fragment" };

        public override String Process(String value, CellContext context)
        {
            return value;
        }

        public override IEnumerable<String> SplitColumnNames(String columnName)
        {
            return Parts.Select(p => columnName + " " + p);
        }

        public override String[] Split(String value)
        {
            if (!Uri.TryCreate((value ?? String.Empty).Trim(), UriKind.Absolute, out Uri uri))
            {
                return new String[Parts.Length].Select(p => String.Empty).ToArray();
            }
            return new[] { uri.Scheme, uri.Host, uri.IsDefaultPort ? String.Empty : uri.Port.ToString(), uri.AbsolutePath, uri.Query.TrimStart('?'), uri.Fragment.TrimStart('#') };
        }
    }
}
