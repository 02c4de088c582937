/*
 * Extends the delimiter rule with settings for reading a source file: delimiter profiles and
 * auto-detection, leading lines to skip, a header-row flag, a maximum cell size and an optional
 * encoding. Construction starts from the CSV delimiter set with these defaults: profiles and
 * auto-detection on, open and close marks taken from profiles but not the escape, no skipped
 * lines, a header row, a cell size of 128 and no chosen encoding. Two read-only properties only
 * mirror AutoDetectEnabled and are announced again whenever it changes.
 */
using System;
using System.Linq;
using System.Text;
using WelmeLio.Core.Extensions;
using static WelmeLio.Core.Text.Helper.TextFile.TextFileEncoding;
using WelmeLio.Core.TextTable.Shared;
using DataTools.Engine.Operation.Interface;

namespace DataTools.Engine.Operation.Definition.Shared;

public class DelimitersRuleSource : DelimitersRule
{
	#region Fields

	private bool _profilesEnabled = true;
	private bool _autoDetectEnabled = true;
	private bool _autoDetectUseProfileOpenClose = true;
	private bool _autoDetectUseProfileEscape = false;
	private int _linesToSkip = 0;
	private bool _firstRowIsHeader = true;
	private int _maxCellSize = 128;
	/// <summary>
	/// Null means no encoding has been picked, unlike the output rule, whose encoding always holds
	/// a value.
	/// </summary>
	private EncodingSupported? _fileEncoding = null;
	private string _encodingSpecific = string.Empty;

	#endregion Fields

	#region Constructors

	internal DelimitersRuleSource(IOperationDefinitionElement ruleElement) : base(ruleElement, DelimeterSet.CreateCSV())
	{ }

	internal DelimitersRuleSource(IOperationDefinitionElement ruleElement, DelimitersRuleSource delimetersCopy) : base(ruleElement, delimetersCopy)
	{
		_profilesEnabled = delimetersCopy._profilesEnabled;
		_autoDetectEnabled = delimetersCopy._autoDetectEnabled;
		_autoDetectUseProfileOpenClose = delimetersCopy._autoDetectUseProfileOpenClose;
		_autoDetectUseProfileEscape = delimetersCopy._autoDetectUseProfileEscape;
		_linesToSkip = delimetersCopy._linesToSkip;
		_firstRowIsHeader = delimetersCopy._firstRowIsHeader;
		_maxCellSize = delimetersCopy._maxCellSize;
		_fileEncoding = delimetersCopy._fileEncoding;
		_encodingSpecific = delimetersCopy._encodingSpecific;
	}
	#endregion Constructors

	#region Properties

	public bool ProfilesEnabled
    {
        get { return _profilesEnabled; }
        set
        {
            this.SetAndNotifyChanging(ref _profilesEnabled, value, "ProfilesEnabled", NotifyBeforeChange, NotifyAfterChange);
        }
    }

    public bool AutoDetectEnabled
    {
        get { return _autoDetectEnabled; }
        set
        {
            // The two mirror properties are announced only when SetAndNotifyChanging returns true,
            // that is, when the value actually changed.
            if (this.SetAndNotifyChanging(ref _autoDetectEnabled, value, "AutoDetectEnabled", NotifyBeforeChange, NotifyAfterChange))
            {
                RaisePropertyChanged("AutoDetectUseProfileOpenCloseEnabled");
                RaisePropertyChanged("AutoDetectUseProfileEscapeEnabled");
            }
        }
    }

    public bool AutoDetectUseProfileOpenClose
    {
        get { return _autoDetectUseProfileOpenClose; }
        set
        {
            this.SetAndNotifyChanging(ref _autoDetectUseProfileOpenClose, value, "AutoDetectUseProfileOpenClose", NotifyBeforeChange, NotifyAfterChange);
        }
    }

    public bool AutoDetectUseProfileOpenCloseEnabled
    {
        get { return AutoDetectEnabled; }
    }

    public bool AutoDetectUseProfileEscape
    {
        get { return _autoDetectUseProfileEscape; }
        set
        {
            this.SetAndNotifyChanging(ref _autoDetectUseProfileEscape, value, "AutoDetectUseProfileEscape", NotifyBeforeChange, NotifyAfterChange);
        }
    }

    public bool AutoDetectUseProfileEscapeEnabled
    {
        get { return AutoDetectEnabled; }
    }

    public int LinesToSkip
    {
        get { return _linesToSkip; }
        set
        {
            // Clamped to 0 through 100 before storing, so -5 stores 0 and 250 stores 100.
            value = Math.Max(0, value);
            value = Math.Min(100, value);

            this.SetAndNotifyChanging(ref _linesToSkip, value, "LinesToSkip", NotifyBeforeChange, NotifyAfterChange);
        }
    }

    public bool FirstRowIsHeader
    {
        get { return _firstRowIsHeader; }
        set
        {
            this.SetAndNotifyChanging(ref _firstRowIsHeader, value, "FirstRowIsHeader", NotifyBeforeChange, NotifyAfterChange);
        }
    }

    public int MaxCellSize
    {
        get { return _maxCellSize; }
        set
        {
            // Clamped to 1 through 1024, so 0 stores 1 and 2000 stores 1024, which keeps the size
            // positive.
            value = Math.Max(1, value);
            value = Math.Min(1024, value);

            this.SetAndNotifyChanging(ref _maxCellSize, value, "MaxCellSize", NotifyBeforeChange, NotifyAfterChange);
        }
    }

    public EncodingSupported? Encoding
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
		// The clone keeps the same parent and copies every delimiter and reading setting.
		return new DelimitersRuleSource(Parent, this);
	}

	#endregion Methods
}
