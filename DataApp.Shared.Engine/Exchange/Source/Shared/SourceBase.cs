/*
 * Provides what every source reader shares: a value bag created on first use and disposal that
 * calls a Close hook. It also builds a schema from header names, filling gaps so that every column
 * gets a usable name.
 */
using System;
using DataApp.Shared.Engine.Exchange.Model;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataApp.Shared.Engine.Exchange.Stage;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;

namespace DataApp.Shared.Engine.Exchange.Source.Shared
{
    /// <summary>What every source reader shares: its value bag and disposal.</summary>
    public abstract class SourceBase : ISource
    {
        private NameValueBagObject _valueBag;

        /// <summary>
        /// Created lazily, so a reader that never writes to it does not allocate one.
        /// </summary>
        public NameValueBagObject ValueBag => _valueBag ?? (_valueBag = new NameValueBagObject());

        public abstract StageColumns OpenSchema();

        public abstract Boolean FetchRow(SourceData rowData);

        protected virtual void Close()
        {
        }

        /// <summary>
        /// Close is the hook subclasses override to release their readers.
        /// </summary>
        public void Dispose()
        {
            Close();
        }

        /// <summary>A schema of the given names; blank or repeated names get "Column N".</summary>
        protected static StageColumns MakeSchema(System.Collections.Generic.IList<String> names)
        {
            StageColumns columns = new StageColumns();
            for (Int32 i = 0; i < names.Count; i++)
            {
                String name = names[i];
                // Example: names "Id", "", "Id" become "Id", "Column 2", "Column 3". N is the
                // position counted from 1.
                if (String.IsNullOrWhiteSpace(name) || columns.FindName(name) != null)
                {
                    name = "Column " + (i + 1);
                }
                columns.Add(name, null);
            }
            return columns;
        }
    }
}
