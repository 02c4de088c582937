/*
 * View model for text output settings. It binds encoding and line separator choices to a
 * TextFileOutput and works out which encoding controls are enabled. UseSourceEncoding and
 * UseSpecificEncoding are two opposite views of one flag on the output. The three drop-down lists
 * come from generator functions: the supported encodings, every encoding the runtime reports, and
 * three line break formats. Any change on the output re-raises the derived flags, and disposing
 * detaches that handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using DataStream.Engine.Job.Rules.Model;
using DataApp.Shared.WPFGUI.Helper;
using WelmeLio.Core.Architecture;
using WelmeLio.Core.MVVM.ViewModel;
using WelmeLio.Core.MVVM.EntityRelationship.Implimentation;
using WelmeLio.Core.MVVM.EntityRelationship.Service;
using WelmeLio.Core.Text.Helper;
using WelmeLio.Core.Text.Helper.TextFile;
using static WelmeLio.Core.Text.Extensions.LineBreak;

using ZoneManager = WelmeLio.Core.Architecture.ZoneManager;

namespace DataStream.WPFGUI.Component.ViewModel;

/////////////////////////////////////////////////////////////////////////

public class TextFileOutputModel : BaseViewModel
{
    private TextFileOutput _textFile;
    private readonly ListEntryCollection<TextFileEncoding.EncodingSupported> _listEndodings;
    private readonly ListEntryCollection<string> _listEndodingsSpecific;
    private readonly ListEntryCollection<Format> _listLineSeperators;
    private IViewManagerService? _viewManagerService;

    public TextFileOutputModel(TextFileOutput textFile)
    {
        _textFile = textFile;
        _textFile.PropertyChanged += _textFile_PropertyChanged;
        // Wrapped in a lambda because GetTextFileEncoding takes an argument, while the other two
        // lists are given parameterless methods directly.
        _listEndodings = new ListEntryCollection<TextFileEncoding.EncodingSupported>(() => DropDownLists.GetTextFileEncoding(true));
        _listEndodingsSpecific = new ListEntryCollection<string>(GetEncodings);
        _listLineSeperators = new ListEntryCollection<Format>(GetLineSeperators);
    }

    protected override void DisposeObject()
    {
        if (_textFile != null)
        {
            _textFile.PropertyChanged -= _textFile_PropertyChanged;
            _textFile = null;
        }

        base.DisposeObject();
    }

    public bool UseSourceEncoding
    {
        get => TextFile.UseSourceEncoding;
        set => TextFile.UseSourceEncoding = value;
    }

    /// <summary>
    /// Inverse of UseSourceEncoding, and both write the same flag. For example, setting
    /// UseSpecificEncoding to true stores UseSourceEncoding = false, and the property-changed
    /// handler then refreshes both.
    /// </summary>
    public bool UseSpecificEncoding
    {
        get => !TextFile.UseSourceEncoding;
        set => TextFile.UseSourceEncoding = !value;
    }

    public TextFileOutput TextFile => _textFile;

    public ListEntryCollection<TextFileEncoding.EncodingSupported> EncodingsSupported => _listEndodings;

    public bool 
EnableEncodings => !_textFile.UseSourceEncoding;

    public ListEntryCollection<string> EncodingsSpecific => _listEndodingsSpecific;

    /// <summary>
    /// Enabled only when the source encoding is not used and the chosen supported encoding is
    /// Other. Choosing UTF-8, for example, keeps the specific list disabled.
    /// </summary>
    public bool EnableEncodingsSpecific => !_textFile.UseSourceEncoding && _textFile.Encoding == TextFileEncoding.EncodingSupported.Other;

    public ListEntryCollection<Format> LineSeperators => _listLineSeperators;

    #region Events

    /// <summary>
    /// Raises all four flags whatever property changed, because each one depends on
    /// UseSourceEncoding or Encoding.
    /// </summary>
    private void _textFile_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        RaisePropertyChanged(nameof(UseSourceEncoding));
        RaisePropertyChanged(nameof(UseSpecificEncoding));
        RaisePropertyChanged(nameof(EnableEncodings));
        RaisePropertyChanged(nameof(EnableEncodingsSpecific));
    }
    #endregion

    #region functions

    private IViewManagerService ViewManager => _viewManagerService ??= ZoneManager.ZoneApplication.Current.Services.Locate<IViewManagerService>();

    /// <summary>
    /// Orders the runtime's encodings by name. Each label is the upper-cased name plus the display
    /// name, and the value keeps the original name, e.g. label "UTF-8 - Unicode (UTF-8)" with value
    /// "utf-8".
    /// </summary>
    private IEnumerable<ListEntry<string>> GetEncodings()
    {
        foreach (EncodingInfo encInfo in Encoding.GetEncodings().OrderBy(ei => ei.Name))
        {
            yield return new ListEntry<string>($"{encInfo.Name.ToUpper()} - {encInfo.DisplayName}", encInfo.Name);
        }
    }

    /// <summary>
    /// The three line break formats in a fixed order, with carriage return plus new line listed
    /// first.
    /// </summary>
    private IEnumerable<ListEntry<Format>> GetLineSeperators()
    {
        yield return new ListEntry<Format>("Carriage Return/New Line", Format.CRNL);
        yield return new ListEntry<Format>("New Line", Format.NL);
        yield return new ListEntry<Format>("Carriage Return", Format.CR);
    }
    #endregion
}
