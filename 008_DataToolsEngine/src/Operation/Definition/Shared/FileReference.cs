/*
 * Points a definition at one file by its full path and can give that file its own source delimiter
 * rule; without that rule the file uses shared delimiters. Name and Location are derived from the
 * stored path. The two Use flags are opposite views of whether the custom rule exists, so a change
 * to the rule announces both.
 */
using System.IO;
using WelmeLio.Core.Extensions;
using System.Xml.Serialization;

namespace DataTools.Engine.Operation.Definition.Shared;

public class FileReference : OperationElement_Base
{
    #region Fields

    private string _fileName;
    private DelimitersRuleSource? _delimitersSource;

    #endregion Fields

    #region Constructors

    public FileReference(string fileName)
    {
        _fileName = fileName;
        _delimitersSource = null;
    }

    internal FileReference(FileReference ruleCopy)
    {
        _fileName = ruleCopy.FileName;
        // The custom rule is copied with the new reference as its element, so the copy's settings
        // can change without touching the source's.
        _delimitersSource = ruleCopy.DelimitersSource is null ? null : new DelimitersRuleSource(this, ruleCopy.DelimitersSource);
    }

	#endregion Constructors

	#region Properties

    public string Name
    {
        // For a path like C:\data\a.csv this gives a.csv, and Location gives C:\data.
        get { return Path.GetFileName(_fileName); }
    }

    public string Location
    {
        get { return Path.GetDirectoryName(_fileName); }
    }

    public string FileName
    {
        get { return _fileName; }
        private set
        {
            if (this.SetAndNotifyChanging(ref _fileName, value, "FileName", NotifyBeforeChange, NotifyAfterChange))
            {
                RaisePropertyChanged("Name");
                RaisePropertyChanged("Location");
            }
        }
    }

    public bool UseSharedDelimiters
    {
        get { return _delimitersSource is null; }
        set { SetUseCustomDelimiters(!value); }
    }

    public bool UseCustomDelimiters
    {
        get { return _delimitersSource is not null; }
        set { SetUseCustomDelimiters(value); }
    }

    public DelimitersRuleSource? DelimitersSource
    {
        get { return _delimitersSource; }
        private set
        {
            if (this.SetAndNotifyChanging(ref _delimitersSource, value, "DelimitersSource", NotifyBeforeChange, NotifyAfterChange))
            {
                RaisePropertyChanged("UseSharedDelimiters");
                RaisePropertyChanged("UseCustomDelimiters");
            }
        }
    }
	#endregion Properties

	#region Methods

	public override bool CanExecute()
    {
        // Checks the file system on every call, so the answer can change if the file is moved or
        // deleted.
        return !string.IsNullOrEmpty(_fileName) && File.Exists(_fileName);
    }

    public override object Clone()
    {
        return new FileReference(this);
    }
	
	/// <summary>
	/// Acts only on a real switch. Turning custom on while a rule already exists keeps its
	/// settings. Turning it on from shared creates a rule with CSV defaults, owned by this
	/// reference.
	/// </summary>
	private void SetUseCustomDelimiters(bool useCustom)
    {
        if (useCustom)
        {
            if (_delimitersSource is null)
            {
                DelimitersSource = new DelimitersRuleSource(this);
            }
        }
        else if (_delimitersSource is not null)
        {
            DelimitersSource = null;
        }
    }
	#endregion Methods
}
