/*
 * Holds a delimiter rule supplied by the caller and a list of text file encodings, and exposes
 * both through read-only properties for binding. The encoding list is built from GetEnums and
 * given an "Auto Detect" label.
 */
using System;
using System.Collections.Generic;
using WelmeLio.Core.MVVM.ViewModel;
using WelmeLio.Core.Text.Common;
using WelmeLio.Core.Text.TextFile;
using DataTools.Engine.Operation.Definition.Shared;

namespace DataTools.WPFGUI.Component.ViewModel
{
    public class TextFileSourceModel : BaseViewModel
    {
        readonly DelimetersSourceRule _delimeters;
        readonly ListEntryCollection<TextFileEncoding.EncodingSupported?> _listEndodings;
        public TextFileSourceModel(DelimetersSourceRule delimeters)
            : base()
        {
            _delimeters = delimeters;

            _listEndodings = new ListEntryCollection<TextFileEncoding.EncodingSupported?>(GetEnums, "Auto Detect");
        }

        public DelimetersSourceRule Delimeters { get { return _delimeters; } }
        public ListEntryCollection<TextFileEncoding.EncodingSupported?> EncodingsSupported { get { return _listEndodings; } }

        /// <summary>
        /// Yields every EncodingSupported value except Default, each wrapped as a nullable list
        /// entry. Because it is an iterator, this body runs only when the result is enumerated.
        /// </summary>
        IEnumerable<ListEntry<TextFileEncoding.EncodingSupported?>> GetEnums()
        {
            foreach (TextFileEncoding.EncodingSupported item in WelmeLio.Core.Text.Common.Enum<TextFileEncoding.EncodingSupported>.GetValues())
            {
                if (item != TextFileEncoding.EncodingSupported.Default)
                    yield return new ListEntry<TextFileEncoding.EncodingSupported?>(item);
            }
        }
    }
}
