/*
 * Gives each job output editor its "Edit Template" action. The action passes a title, the rule's
 * current value and a setter that stores the edited text. The text template editor also edits its
 * row template in the script editor, with a preview rendered from a sample table.
 */
using DataApp.Shared.Engine.Scripting.Constant;
using DataStream.WPFGUI.WindowView.EditorScript;
using DataStream.WPFGUI.WindowView.EditorScript.Parameters;

namespace DataStream.WPFGUI.WindowView.Main.EditorJob.OutputFormat
{
    // The template each format editor's "Edit Template" opens: the name of the outputs (text
    // formats), the table (SQL table) or the database file (SQLite).

    public partial class JobEditorModel_FormatCSV
    {
        /// <summary>
        /// The text formats pass a fourth argument, "SourceName", which the SQL table and SQLite
        /// editors do not pass.
        /// </summary>
        private void ActionEditTemplate(object objParam) => EditTemplate("Output Name", Rule.NameTemplate, text => Rule.NameTemplate = text, "SourceName");
    }

    public partial class JobEditorModel_FormatHTML
    {
        private void ActionEditTemplate(object objParam) => EditTemplate("Output Name", Rule.NameTemplate, text => Rule.NameTemplate = text, "SourceName");
    }

    public partial class JobEditorModel_FormatJSON
    {
        private void ActionEditTemplate(object objParam) => EditTemplate("Output Name", Rule.NameTemplate, text => Rule.NameTemplate = text, "SourceName");
    }

    public partial class JobEditorModel_FormatXML
    {
        private void ActionEditTemplate(object objParam) => EditTemplate("Output Name", Rule.NameTemplate, text => Rule.NameTemplate = text, "SourceName");
    }

    public partial class JobEditorModel_FormatToken
    {
        private void ActionEditTemplate(object objParam) => EditTemplate("Output Name", Rule.NameTemplate, text => Rule.NameTemplate = text, "SourceName");
    }

    public partial class JobEditorModel_FormatSQLTable
    {
        /// <summary>
        /// This edits the table name itself, with no "SourceName" argument.
        /// </summary>
        private void ActionEditTemplate(object objParam) => EditTemplate("Table Name", Rule.TableName, text => Rule.TableName = text);
    }

    public partial class JobEditorModel_FormatSQLiteDb
    {
        /// <summary>
        /// The SQLite editor edits the database file name.
        /// </summary>
        private void ActionEditTemplate(object objParam) => EditTemplate("Database File", Rule.FileName, text => Rule.FileName = text);
    }

    public partial class JobEditorModel_FormatTextTemplate
    {
        private void ActionEditTemplate(object objParam) => EditTemplate("Output Name", Rule.NameTemplate, text => Rule.NameTemplate = text, "SourceName");

        /// <summary>
        /// Opens the script editor on the row template, its preview written from a sample table;
        /// OK keeps the edited template.
        /// </summary>
        private void ActionEditTextTemplate(object objParam)
        {
            // The preview is set up before the try block so that the finally block pairs every
            // PreviewInitialise with a PreviewReset, even when the dialog throws.
            PreviewInitialise();
            try
            {
                // The preview callback renders the typed script as a page template, so the
                // editor's Preview shows the row output without running the job.
                EditorScriptParameters parameters = new EditorScriptParameters
                {
                    Title = "Edit Text Template",
                    ScriptText = Rule.Row,
                    PreviewCreate = script => PreviewCreate(ScriptDialect.PageTemplate, script)
                };
                // ShowViewInline returns a nullable bool, so both null and false leave Rule.Row
                // unchanged.
                if (ViewManager.ShowViewInline<WindowEditorScriptModel>(this, model => model.Parameters = parameters) == true)
                {
                    // On OK, CompleteOperation has copied the edited text into
                    // parameters.ScriptText, and that text becomes the new row template.
                    Rule.Row = parameters.ScriptText;
                }
            }
            finally
            {
                // Clears the preview state whether the dialog closed with OK, with cancel or with
                // an exception.
                PreviewReset();
            }
        }
    }
}
