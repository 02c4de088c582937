/*
 * Links engine job rule types to the job editor's view models and to short string codes. A static
 * constructor fills three lookup tables once: single rule types to editor view-model types, arrays
 * of the base rule kinds to multi-item view models, and rule types to codes. The two
 * CreateEditorViewModel overloads pick a table by whether they get one rule or an array, and
 * ResolveCode reads the code table. The five tag methods yield the display name and code pairs a
 * picker lists, and these codes are the ones the code table gives for each rule kind.
 */
using System.Collections.Generic;
using DataStream.Engine.Job.CleanerManagement;
using DataStream.Engine.Job.Rules;
using DataStream.Engine.Job.Rules.OutputContainer.Containers;
using DataStream.Engine.Job.Rules.OutputContainer.Shared;
using DataStream.Engine.Job.Rules.OutputFormat.Formatters;
using DataStream.Engine.Job.Rules.OutputFormat.Shared;
using DataStream.Engine.Job.Rules.OutputLogger.Loggers;
using DataStream.Engine.Job.Rules.OutputLogger.Shared;
using DataStream.Engine.Job.Rules.SourceContainer.Containers;
using DataStream.Engine.Job.Rules.SourceContainer.Shared;
using DataStream.Engine.Job.Rules.SourceProfile.Profiles;
using DataStream.Engine.Job.Rules.SourceProfile.Shared;
using DataStream.WPFGUI.WindowView.Main.EditorJob.DataCleaner;
using DataStream.WPFGUI.WindowView.Main.EditorJob.OutputContainer;
using DataStream.WPFGUI.WindowView.Main.EditorJob.OutputFormat;
using DataStream.WPFGUI.WindowView.Main.EditorJob.OutputLogger;
using DataStream.WPFGUI.WindowView.Main.EditorJob.SourceContainer;
using DataStream.WPFGUI.WindowView.Main.EditorJob.SourceProfile;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.Collections;
using WelmeLio.Core.MVVM.Mapper;
using WelmeLio.Core.Text.Helper;

namespace DataStream.WPFGUI.Mapper;

public static class JobViewMapper
{
	/// <summary>
	/// Keyed by concrete rule type; each entry names the editor view-model type built for a rule of
	/// that type.
	/// </summary>
	private static readonly TypeToConstructorMapper s_objectMapJobToModel;
	/// <summary>
	/// Keyed by arrays of the five base rule kinds and used only by the array overload of
	/// CreateEditorViewModel.
	/// </summary>
	private static readonly TypeToConstructorMapper s_objectMapJobToModelMulti;
	/// <summary>
	/// Codes are unique only within one rule kind: source and output directories both map to
	/// "directory", and profile and format CSV both map to "csv", so a code alone does not identify
	/// a rule type.
	/// </summary>
	private static readonly TypeToValueMapper<string> s_objectMapJobToCode;

	/// <summary>
	/// Runs once before the class is first used, so every table is filled before any lookup; a rule
	/// type left out here finds no entry in these tables.
	/// </summary>
	static JobViewMapper()
	{
		s_objectMapJobToModel = new TypeToConstructorMapper();
		s_objectMapJobToModel.Register<RuleSource_Directory, JobEditorModel_SourceDirectory>();
		s_objectMapJobToModel.Register<RuleSource_AzureBlob, JobEditorModel_SourceAzureBlob>();
		s_objectMapJobToModel.Register<RuleSource_SQLServer, JobEditorModel_SourceSQLServer>();
		s_objectMapJobToModel.Register<RuleSource_HTTPRequest, JobEditorModel_SourceHTTPRequest>();
		s_objectMapJobToModel.Register<RuleProfile_CSV, JobEditorModel_ProfileCSV>();
		s_objectMapJobToModel.Register<RuleProfile_Token, JobEditorModel_ProfileToken>();
		s_objectMapJobToModel.Register<RuleProfile_XML, JobEditorModel_ProfileXML>();
		s_objectMapJobToModel.Register<RuleProfile_JSON, JobEditorModel_ProfileJSON>();
		s_objectMapJobToModel.Register<RuleProfile_SQLTable, JobEditorModel_ProfileSQLTable>();
		s_objectMapJobToModel.Register<RuleProfile_HTMLTable, JobEditorModel_ProfileHTMLTable>();
		// Cleaner references share the single table with the rules, so the single-rule overload
		// also builds the cleaner editor view models.
		s_objectMapJobToModel.Register<CleanerReferenceExternal, JobEditorModel_CleanerExternal>();
		s_objectMapJobToModel.Register<CleanerReferenceEmbedded, JobEditorModel_CleanerEmbedded>();
		s_objectMapJobToModel.Register<RuleOutput_Directory, JobEditorModel_OutputDirectory>();
		s_objectMapJobToModel.Register<RuleOutput_AzureBlob, JobEditorModel_OutputAzureBlob>();
		s_objectMapJobToModel.Register<RuleOutput_SQLServer, JobEditorModel_OutputSQLServer>();
		s_objectMapJobToModel.Register<RuleLogger_File, JobEditorModel_LoggerFile>();
		s_objectMapJobToModel.Register<RuleFormat_CSV, JobEditorModel_FormatCSV>();
		s_objectMapJobToModel.Register<RuleFormat_Token, JobEditorModel_FormatToken>();
		s_objectMapJobToModel.Register<RuleFormat_HTML, JobEditorModel_FormatHTML>();
		s_objectMapJobToModel.Register<RuleFormat_XML, JobEditorModel_FormatXML>();
		s_objectMapJobToModel.Register<RuleFormat_JSON, JobEditorModel_FormatJSON>();
		s_objectMapJobToModel.Register<RuleFormat_TextTemplate, JobEditorModel_FormatTextTemplate>();
		s_objectMapJobToModel.Register<RuleFormat_SQLTable, JobEditorModel_FormatSQLTable>();
		s_objectMapJobToModel.Register<RuleFormat_SQLiteDb, JobEditorModel_FormatSQLiteDb>();

		s_objectMapJobToModelMulti = new TypeToConstructorMapper();
		s_objectMapJobToModelMulti.Register<RuleSource_Base[], JobEditorModel_Source_Multi>();
		s_objectMapJobToModelMulti.Register<RuleProfile_Base[], JobEditorModel_Profile_Multi>();
		s_objectMapJobToModelMulti.Register<RuleOutput_Base[], JobEditorModel_Output_Multi>();
		s_objectMapJobToModelMulti.Register<RuleLogger_Base[], JobEditorModel_Logger_Multi>();
		s_objectMapJobToModelMulti.Register<RuleFormat_Base[], JobEditorModel_Format_Multi>();

		s_objectMapJobToCode = new TypeToValueMapper<string>();
		s_objectMapJobToCode.Add<RuleSource_Directory>("directory");
		s_objectMapJobToCode.Add<RuleSource_AzureBlob>("azure_blob");
		s_objectMapJobToCode.Add<RuleSource_HTTPRequest>("http_request");
		s_objectMapJobToCode.Add<RuleSource_SQLServer>("sql_server");
		s_objectMapJobToCode.Add<RuleProfile_CSV>("csv");
		s_objectMapJobToCode.Add<RuleProfile_Token>("token");
		s_objectMapJobToCode.Add<RuleProfile_HTMLTable>("html_table");
		s_objectMapJobToCode.Add<RuleProfile_XML>("xml");
		s_objectMapJobToCode.Add<RuleProfile_JSON>("json");
		s_objectMapJobToCode.Add<RuleProfile_SQLTable>("sql_table");
		s_objectMapJobToCode.Add<CleanerReferenceExternal>("cleaner_file");
		s_objectMapJobToCode.Add<CleanerReferenceEmbedded>("cleaner_embed");
		s_objectMapJobToCode.Add<RuleOutput_Directory>("directory");
		s_objectMapJobToCode.Add<RuleOutput_AzureBlob>("azure_blob");
		s_objectMapJobToCode.Add<RuleOutput_SQLServer>("sql_server");
		s_objectMapJobToCode.Add<RuleLogger_File>("file");
		s_objectMapJobToCode.Add<RuleFormat_CSV>("csv");
		s_objectMapJobToCode.Add<RuleFormat_Token>("token");
		s_objectMapJobToCode.Add<RuleFormat_HTML>("html");
		s_objectMapJobToCode.Add<RuleFormat_XML>("xml");
		s_objectMapJobToCode.Add<RuleFormat_JSON>("json");
		s_objectMapJobToCode.Add<RuleFormat_TextTemplate>("text_template");
		s_objectMapJobToCode.Add<RuleFormat_SQLTable>("sql_table");
		s_objectMapJobToCode.Add<RuleFormat_SQLiteDb>("sqlite_db");
	}

	/// <summary>
	/// Looks up the view model by the rule's type and hands the mapper the zone and then the rule
	/// as its argument array; TViewModel is the type the caller expects back.
	/// </summary>
	public static TViewModel CreateEditorViewModel<TRule, TViewModel>(ZoneBase modelZone, TRule tRule)
	{
		return s_objectMapJobToModel.Create<TRule, TViewModel>(tRule, new object[] { modelZone, tRule });
	}

	/// <summary>
	/// Same lookup for an array of rules, against the multi table, with the zone and the whole
	/// array as the arguments.
	/// </summary>
	public static TViewModel CreateEditorViewModel<TRule, TViewModel>(ZoneBase modelZone, TRule[] tRules)
	{
		return s_objectMapJobToModelMulti.Create<TRule[], TViewModel>(tRules, new object[] { modelZone, tRules });
	}

	/// <summary>
	/// The result may be null because a rule type can lack a code; a RuleFormat_JSON rule resolves
	/// to "json", the same code the format tag list offers for JSON.
	/// </summary>
	public static string? ResolveCode(JobRule_Base jobRule)
	{
		return s_objectMapJobToCode.Resolve(jobRule);
	}

	/*
	 *
	 * Source Container
	 *
	 */
	public static IEnumerable<ListEntry<string>> GetSourceContainerTags()
	{
		// The second value of each entry is the code ResolveCode gives for the matching source
		// rule, so a chosen entry can be compared with an existing rule's code.
		yield return new ListEntry<string>("Directory", "directory");
		yield return new ListEntry<string>("Azure Blob Storage", "azure_blob");
		yield return new ListEntry<string>("SQL Server", "sql_server");
		yield return new ListEntry<string>("HTTP Request", "http_request");
	}

	/*
	 *
	 * Source Profile
	 *
	 */
	public static IEnumerable<ListEntry<string>> GetSourceProfileTags()
	{
		// Each of these six codes matches one RuleProfile type in the code table.
		yield return new ListEntry<string>("CSV", "csv");
		yield return new ListEntry<string>("Token", "token");
		yield return new ListEntry<string>("XML", "xml");
		yield return new ListEntry<string>("JSON", "json");
		yield return new ListEntry<string>("SQL Table", "sql_table");
		yield return new ListEntry<string>("HTML Table", "html_table");
	}

	/*
	 *
	 * Output Container
	 *
	 */
	public static IEnumerable<ListEntry<string>> GetOutputContainerTags()
	{
		// No HTTP request entry appears here, and the code table registers no HTTP request output
		// rule either.
		yield return new ListEntry<string>("Directory", "directory");
		yield return new ListEntry<string>("Azure Blob Storage", "azure_blob");
		yield return new ListEntry<string>("SQL server", "sql_server");
	}

	/*
	 *
	 * Output Logger
	 *
	 */
	public static IEnumerable<ListEntry<string>> GetOutputLoggerTags()
	{
		// "none" has no entry in the code table, so ResolveCode never returns it; only "file"
		// matches a logger rule, RuleLogger_File.
		yield return new ListEntry<string>("None", "none");
		yield return new ListEntry<string>("File", "file");
	}

	/*
	 *
	 * Output Format
	 *
	 */
	public static IEnumerable<ListEntry<string>> GetOutputFormatTags()
	{
		// Each of the eight codes matches one RuleFormat type registered in the code table.
		yield return new ListEntry<string>("CSV", "csv");
		yield return new ListEntry<string>("Token", "token");
		yield return new ListEntry<string>("HTML", "html");
		yield return new ListEntry<string>("XML", "xml");
		yield return new ListEntry<string>("JSON", "json");
		yield return new ListEntry<string>("Text Template", "text_template");
		yield return new ListEntry<string>("SQL Table", "sql_table");
		yield return new ListEntry<string>("SQLite Database", "sqlite_db");
	}
}
