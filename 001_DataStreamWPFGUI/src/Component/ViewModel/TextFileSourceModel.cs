/*
 * View model for text source settings that exposes the source object and an encoding list for
 * binding. The list holds nullable encoding values and is given an "Auto Detect" text. GetEnums
 * supplies every supported encoding except Other. The view manager is located on first use and
 * cached.
 */
using System;
using System.Collections.Generic;
using DataStream.Engine.Job.Rules.Model;
using WelmeLio.Core.Architecture;
using WelmeLio.Core.MVVM.ViewModel;
using WelmeLio.Core.Text;
using WelmeLio.Core.MVVM.EntityRelationship.Implimentation;
using WelmeLio.Core.MVVM.EntityRelationship.Service;
using WelmeLio.Core.Text.Helper;
using WelmeLio.Core.Text.Helper.TextFile;

using ZoneManager = WelmeLio.Core.Architecture.ZoneManager;

namespace DataStream.WPFGUI.Component.ViewModel;

/////////////////////////////////////////////////////////////////////////

public class TextFileSourceModel : BaseViewModel
{
    private readonly TextFileSource _textFile;
    private readonly ListEntryCollection<TextFileEncoding.EncodingSupported?> _listEndodings;
    private IViewManagerService? _viewManagerService;

    public TextFileSourceModel(TextFileSource textFile)
    {
        _textFile = textFile;
        _listEndodings = new ListEntryCollection<TextFileEncoding.EncodingSupported?>(GetEnums, "Auto Detect");
    }

    public TextFileSource TextFile => _textFile;

    public ListEntryCollection<TextFileEncoding.EncodingSupported?> EncodingsSupported => _listEndodings;

    #region functions

    private IViewManagerService ViewManager => _viewManagerService ??= ZoneManager.ZoneApplication.Current.Services.Locate<IViewManagerService>();

    /// <summary>
    /// Yields values in the order Enum&lt;T&gt;.GetValues returns them and skips Other, so a source
    /// can only be given a named supported encoding.
    /// </summary>
    private IEnumerable<ListEntry<TextFileEncoding.EncodingSupported?>> GetEnums()
    {
        foreach (TextFileEncoding.EncodingSupported t in Enum<TextFileEncoding.EncodingSupported>.GetValues())
        {
            if (t != TextFileEncoding.EncodingSupported.Other)
            {
                yield return new ListEntry<TextFileEncoding.EncodingSupported?>(t);
            }
        }
    }
    #endregion
}
