namespace DataStream.WPFGUI.WindowView.Main.EditorJob.OutputLogger
{
    public partial class JobEditorModel_LoggerFile
    {
        /// <summary>"Edit Template" edits the folder the logs are written to.</summary>
        private void ActionEditTemplate(object objParam) => EditTemplate("Log Folder", Rule.DirectoryPath, text => Rule.DirectoryPath = text);
    }
}
