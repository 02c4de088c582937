using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;

namespace DataEdit.WPFGUI.ViewWindow.PagePerRow.Model {
    /// <summary>
    /// The column header class
    /// </summary>
    public class ColumnHeader : ItemList<Column> {
        //-- Constants & Static Readonlys

        //-- Enums

        //-- Delegates

        //--Events

        //-- Variables 

        //-- Constructors
        public ColumnHeader(Column column)
            : base(column) {
        }

        //-- Methods: Loading & Saving

        //-- Methods: Database

        //-- Methods: Private & Protected

        //-- Methods: Public

        //-- Properties

        public uint? ID { get { return Model.ID; } }

        /// <summary>
        /// One-based ordinal for display, so ordinal 0 shows as 1.
        /// </summary>
        public int OrdinalDisp { get { return Ordinal + 1; } }

        public int Ordinal { get { return Model.Ordinal; } }

        public string Name { get { return Model.Name; } }

        public string DisplayName { get { return Model.DisplayName(); } }

        public TextType? ColumnType { get { return Model.ColumnType; } }

        public ColumnHeaderCollection LocalOwner { get { return Owner as ColumnHeaderCollection; } }

        /// <summary>
        /// Uses the zero-based ordinal, so the first column reads as "0 - Name".
        /// </summary>
        public override string ToString() {
            return string.Format("{0} - {1}", Ordinal, Name);
        }


        //-- Destructors

    } //Class ~ End
} //Namespace ~ End
