/*
 * Builds Cleaners from JSON rule lists and applies them to rows with columns A and B, checking the
 * resulting cell values. Each run creates an executor, lets Initialise produce the output schema,
 * and builds rows against that schema before ProcessRow changes them in place. The output schema
 * can be wider than A and B.
 */
using System;
using System.Linq;
using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.Engine.Exchange.Stage;
using Xunit;

namespace DataStream.Tests
{
    /// <summary>The Cleaner's cell rules, as a Cleaner file names them, on one row of columns A and B.</summary>
    public class CleanerRuleTests
    {
        /// <summary>
        /// Runs the given JSON rules over a single row, A and B, and returns every column of the
        /// output schema, including any columns the rules add.
        /// </summary>
        private static String[] Clean(String rules, String a, String b)
        {
            DataCleanRules cleaner = DataCleanRules.FromJson("{ \"CellOperators\": [ " + rules + " ] }");
            StageColumns source = new StageColumns();
            source.Add("A", null);
            source.Add("B", null);
            DataCleanExecutor executor = cleaner.CreateExecutor();
            // Initialise must run before rows are built, because the schema it returns is what
            // sizes the row.
            StageColumnCollection schema = executor.Initialise(source);
            StageRow row = new StageTableHeadless(schema).CreateRow();
            row[0] = a;
            row[1] = b;
            executor.ProcessRow(row);
            // Reads up to schema.Count rather than 2, so added columns appear in the result.
            return Enumerable.Range(0, schema.Count).Select(i => row[i]).ToArray();
        }

        /// <summary>
        /// Each case changes only column A, and B must stay cd. For example, text_expression
        /// appends -{Row}:[B] as -1:cd for the first row. text_remove with Count 2 from the End
        /// turns abcd into ab. MatchCase leaves the capital A untouched. lookup_replace matches UK
        /// with uk. number_add turns 2 into 2 + 1.5 = 3.5, and number_replace catches 15 between 10
        /// and 20. Sentence case keeps leading spaces. html_extract drops script content and
        /// decodes &amp;amp;.
        /// </summary>
        [Theory]
        [InlineData("{ \"$rule\": \"text_add\", \"Text\": \"x\", \"Position\": \"Start\", \"Columns\": [ \"A\" ] }", "ab", "xab")]
        [InlineData("{ \"$rule\": \"text_expression\", \"Expression\": \"-{Row}:[B]\", \"Columns\": [ \"A\" ] }", "ab", "ab-1:cd")]
        [InlineData("{ \"$rule\": \"text_pad\", \"Length\": 4, \"PadCharacter\": \"0\", \"Position\": \"Start\", \"Columns\": [ \"A\" ] }", "7", "0007")]
        [InlineData("{ \"$rule\": \"text_remove\", \"Text\": \"B\", \"Columns\": [ \"A\" ] }", "abBa", "aa")]
        [InlineData("{ \"$rule\": \"text_remove\", \"Count\": 2, \"Position\": \"End\", \"Columns\": [ \"A\" ] }", "abcd", "ab")]
        [InlineData("{ \"$rule\": \"text_replace\", \"Find\": \"a\", \"Replace\": \"o\", \"MatchCase\": true, \"Columns\": [ \"A\" ] }", "aAa", "oAo")]
        [InlineData("{ \"$rule\": \"text_replace\", \"Find\": \"\\\\d+\", \"Replace\": \"#\", \"UseRegularExpression\": true, \"Columns\": [ \"A\" ] }", "a12b3", "a#b#")]
        [InlineData("{ \"$rule\": \"lookup_replace\", \"LookupItems\": [ { \"Find\": \"uk\", \"Replace\": \"United Kingdom\" } ], \"Columns\": [ \"A\" ] }", "UK", "United Kingdom")]
        [InlineData("{ \"$rule\": \"text_reverse\", \"Columns\": [ \"A\" ] }", "abc", "cba")]
        [InlineData("{ \"$rule\": \"text_format\", \"Format\": \"N2\", \"Columns\": [ \"A\" ] }", "1234.5", "1,234.50")]
        [InlineData("{ \"$rule\": \"space_add\", \"BetweenWords\": true, \"Columns\": [ \"A\" ] }", "FirstName2Go", "First Name2 Go")]
        [InlineData("{ \"$rule\": \"space_remove\", \"Mode\": \"Collapse\", \"Columns\": [ \"A\" ] }", "  a   b ", "a b")]
        [InlineData("{ \"$rule\": \"number_add\", \"Value\": 1.5, \"Columns\": [ \"A\" ] }", "2", "3.5")]
        [InlineData("{ \"$rule\": \"number_remove\", \"Columns\": [ \"A\" ] }", "a1b22", "ab")]
        [InlineData("{ \"$rule\": \"number_replace\", \"Minimum\": 10, \"Maximum\": 20, \"Replace\": \"teen\", \"Columns\": [ \"A\" ] }", "15", "teen")]
        [InlineData("{ \"$rule\": \"datetime_add\", \"Days\": 1, \"Columns\": [ \"A\" ] }", "2024-02-28", "2024-02-29")]
        [InlineData("{ \"$rule\": \"datetime_replace\", \"InputFormat\": \"dd/MM/yyyy\", \"Format\": \"yyyy-MM-dd\", \"Columns\": [ \"A\" ] }", "31/12/2023", "2023-12-31")]
        [InlineData("{ \"$rule\": \"change_case\", \"Case\": \"Title\", \"Columns\": [ \"A\" ] }", "hello WORLD", "Hello World")]
        [InlineData("{ \"$rule\": \"change_case\", \"Case\": \"Sentence\", \"Columns\": [ \"A\" ] }", "  hELLO world", "  Hello world")]
        [InlineData("{ \"$rule\": \"html_encode\", \"Columns\": [ \"A\" ] }", "a<b", "a&lt;b")]
        [InlineData("{ \"$rule\": \"html_extract\", \"Columns\": [ \"A\" ] }", "<p>a&amp;<script>x</script> <b>b</b></p>", "a& b")]
        public void CellRulesChangeOnlyTheirColumns(String rule, String value, String expected)
        {
            // B is fixed at cd, which is also the value the text_expression case reads through
            // [B].
            String[] row = Clean(rule, value, "cd");

            Assert.Equal(new[] { expected, "cd" }, row);
        }

        [Fact]
        public void SplitRulesAddColumns()
        {
            // One rule per column, in one Cleaner. The added columns follow A and B in the order
            // of the rules.
            String[] row = Clean("{ \"$rule\": \"name_split\", \"Columns\": [ \"A\" ] }, { \"$rule\": \"url_split\", \"Columns\": [ \"B\" ] }", "Dr. John Paul Smith Jr.", "http://127.0.0.1:8080/a/b?q=1#top");

            // A and B stay unchanged. They are followed by five name parts, then the URL's scheme,
            // host, port, path, query and fragment.
            Assert.Equal(new[] { "Dr. John Paul Smith Jr.", "http://127.0.0.1:8080/a/b?q=1#top", "Dr.", "John", "Paul", "Smith", "Jr.", "http", "127.0.0.1", "8080", "/a/b", "q=1", "top" }, row);
        }

        [Fact]
        public void RuleWithARowSelectorChangesOnlyPickedRows()
        {
            // The rule is tied to its row selector only by this ID, which must equal the
            // selector's ID below.
            String rules = "{ \"$rule\": \"change_case\", \"Case\": \"Upper\", \"Columns\": [ \"A\" ], \"RowSelectorID\": \"55555555-5555-5555-5555-555555555555\" }";
            // The selector tests B for y. The picked row holds Y, so the upper-case result below
            // shows this test ignores case.
            DataCleanRules cleaner = DataCleanRules.FromJson("{ \"RowSelectors\": [ { \"ID\": \"55555555-5555-5555-5555-555555555555\", \"Columns\": [ \"B\" ], \"Value\": \"y\" } ], \"CellOperators\": [ " + rules + " ] }");
            StageColumns source = new StageColumns();
            source.Add("A", null);
            source.Add("B", null);
            DataCleanExecutor executor = cleaner.CreateExecutor();
            StageTableHeadless table = new StageTableHeadless(executor.Initialise(source));
            StageRow picked = table.CreateRow();
            picked[0] = "a";
            picked[1] = "Y";
            StageRow other = table.CreateRow();
            other[0] = "a";
            other[1] = "n";

            // Both rows go through the same executor; only the row whose B passes the selector is
            // changed.
            executor.ProcessRow(picked);
            executor.ProcessRow(other);

            Assert.Equal("A", picked[0]);
            Assert.Equal("a", other[0]);
        }
    }
}
