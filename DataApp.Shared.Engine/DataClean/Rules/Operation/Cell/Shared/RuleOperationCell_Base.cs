using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Shared;
using DataApp.Shared.Engine.DataClean.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared
{
    /// <summary>
    /// A rule that changes the value of each cell of its columns. A rule that splits a cell
    /// (names, URLs) adds columns after the source columns and fills them instead.
    /// </summary>
    [JsonPolymorphic(TypeDiscriminatorPropertyName = "$rule")]
    [JsonDerivedType(typeof(RuleOperationCell_TextAdd), "text_add")]
    [JsonDerivedType(typeof(RuleOperationCell_TextAddExpression), "text_expression")]
    [JsonDerivedType(typeof(RuleOperationCell_TextAddRandom), "text_random")]
    [JsonDerivedType(typeof(RuleOperationCell_TextPad), "text_pad")]
    [JsonDerivedType(typeof(RuleOperationCell_TextRemove), "text_remove")]
    [JsonDerivedType(typeof(RuleOperationCell_TextReplace), "text_replace")]
    [JsonDerivedType(typeof(RuleOperationCell_LookupReplace), "lookup_replace")]
    [JsonDerivedType(typeof(RuleOperationCell_TextReverse), "text_reverse")]
    [JsonDerivedType(typeof(RuleOperationCell_TextFormat), "text_format")]
    [JsonDerivedType(typeof(RuleOperationCell_SpaceAdd), "space_add")]
    [JsonDerivedType(typeof(RuleOperationCell_SpaceRemove), "space_remove")]
    [JsonDerivedType(typeof(RuleOperationCell_NumbersAdd), "number_add")]
    [JsonDerivedType(typeof(RuleOperationCell_NumbersRemove), "number_remove")]
    [JsonDerivedType(typeof(RuleOperationCell_NumbersReplace), "number_replace")]
    [JsonDerivedType(typeof(RuleOperationCell_DateTimeAdd), "datetime_add")]
    [JsonDerivedType(typeof(RuleOperationCell_DateTimeReplace), "datetime_replace")]
    [JsonDerivedType(typeof(RuleOperationCell_ChangeCase), "change_case")]
    [JsonDerivedType(typeof(RuleOperationCell_SplitName), "name_split")]
    [JsonDerivedType(typeof(RuleOperationCell_SplitURL), "url_split")]
    [JsonDerivedType(typeof(RuleOperationCell_HTMLEncode), "html_encode")]
    [JsonDerivedType(typeof(RuleOperationCell_HTMLExtract), "html_extract")]
    public abstract class RuleOperationCell_Base : CleanRule_Base
    {
        /// <summary>The kind of cell rule.</summary>
        [JsonIgnore]
        public abstract RuleTypeOperatorCell RuleType { get; }

        /// <summary>The columns the rule works on, as one label (null when it works on every column).</summary>
        [JsonIgnore]
        public String ColumnSelector => Columns == null || Columns.Count == 0 ? null : String.Join(", ", Columns);

        public override Object CreateProcessor()
        {
            return new ProcessorOperationCell_Base(this);
        }

        /// <summary>The new value of a cell.</summary>
        public abstract String Process(String value, CellContext context);

        /// <summary>The names of the columns a split adds for a source column (none by default).</summary>
        public virtual IEnumerable<String> SplitColumnNames(String columnName)
        {
            yield break;
        }

        /// <summary>The values of the added columns, in SplitColumnNames order.</summary>
        public virtual String[] Split(String value)
        {
            return null;
        }

        /// <summary>The text a find rule looks for, as a pattern (none for rules that do not find text).</summary>
        public virtual Regex CreateMatchExpression()
        {
            return null;
        }

        /// <summary>A copy of the rule with all its settings, as a rule of its own (a new ID).</summary>
        public RuleOperationCell_Base Clone()
        {
            JsonSerializerOptions options = new JsonSerializerOptions { Converters = { new JsonStringEnumConverter() } };
            RuleOperationCell_Base copy = JsonSerializer.Deserialize<RuleOperationCell_Base>(JsonSerializer.Serialize<RuleOperationCell_Base>(this, options), options);
            copy.ID = Guid.NewGuid();
            return copy;
        }
    }
}
