/*
 * Extends the delimiter rule with settings for writing output: the quoting mode, whether skipped
 * lines are kept, and the encoding. The encoding is either the source's or a chosen one, with an
 * optional specific name. New instances start from the CSV delimiter set, quote fields only as
 * needed and use UTF-8, while copies take every setting from another instance.
 */
using System.Text;
using WelmeLio.Core.Extensions;
using WelmeLio.Core.TextTable.Shared;
using WelmeLio.Core.TextTable.Helper;
using static WelmeLio.Core.Text.Helper.TextFile.TextFileEncoding;
using DataTools.Engine.Operation.Interface;

namespace DataTools.Engine.Operation.Definition.Shared;

public class DelimitersRuleOutput : DelimitersRule
{
	/// <summary>
	/// The static constructor runs once before the type is first used, so the CSVQuoteModeHelper
	/// registration happens before any instance exists.
	/// </summary>
	static DelimitersRuleOutput()
	{
		CSVQuoteModeHelper.Register();
	}

	#region Fields

	private CSVQuoteMode _alwaysSurroundField = CSVQuoteMode.SurroundFieldsAsNeeded;
	private bool _keepSkippedLines = false;
	private bool _useSourceEncoding = true;
	private EncodingSupported _fileEncoding = EncodingSupported.UTF8;
	private string _encodingSpecific = string.Empty;

	#endregion Fields

	#region Constructors

	public DelimitersRuleOutput(IOperationDefinitionElement ruleElement) : base(ruleElement, DelimeterSet.CreateCSV())
	{ }

	internal DelimitersRuleOutput(IOperationDefinitionElement ruleElement, DelimitersRuleOutput delimetersCopy) : base(ruleElement, delimetersCopy)
	{
		_alwaysSurroundField = delimetersCopy._alwaysSurroundField;
		_keepSkippedLines = delimetersCopy._keepSkippedLines;
		_useSourceEncoding = delimetersCopy._useSourceEncoding;
		_fileEncoding = delimetersCopy._fileEncoding;
		_encodingSpecific = delimetersCopy._encodingSpecific;
	}
	#endregion Constructors

	#region Properties

	public CSVQuoteMode AlwaysSurroundField
    {
        get { return _alwaysSurroundField; }
        set
        {
            // Each setter passes the field, the new value and the property name to
            // SetAndNotifyChanging, together with this rule's before and after notification
            // methods.
            this.SetAndNotifyChanging(ref _alwaysSurroundField, value, "AlwaysSurroundField", NotifyBeforeChange, NotifyAfterChange);
        }
    }

    public bool KeepSkippedLines
    {
        get { return _keepSkippedLines; }
        set
        {
            this.SetAndNotifyChanging(ref _keepSkippedLines, value, "KeepSkippedLines", NotifyBeforeChange, NotifyAfterChange);
        }
    }

    public bool UseSourceEncoding
    {
        get { return _useSourceEncoding; }
        set
        {
            this.SetAndNotifyChanging(ref _useSourceEncoding, value, "UseSourceEncoding", NotifyBeforeChange, NotifyAfterChange);
        }
    }

    public EncodingSupported Encoding
    {
        get { return _fileEncoding; }
        set
        {
            this.SetAndNotifyChanging(ref _fileEncoding, value, "Encoding", NotifyBeforeChange, NotifyAfterChange);
        }
    }

    public string EncodingSpecific
    {
        get { return _encodingSpecific; }
        set
        {
            this.SetAndNotifyChanging(ref _encodingSpecific, value, "EncodingSpecific", NotifyBeforeChange, NotifyAfterChange);
        }
    }

	#endregion Properties

	#region Methods

	/// <summary>
	/// Always reports ready, since none of these settings blocks execution.
	/// </summary>
	public override bool CanExecute()
	{
		return true;
		
	}

	public override object Clone()
	{
		// The clone keeps the same parent element and copies all delimiter and output settings.
		return new DelimitersRuleOutput(Parent, this);
	}

	#endregion Methods
}
