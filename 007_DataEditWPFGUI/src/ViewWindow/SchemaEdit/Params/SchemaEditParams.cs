/*
 * Carries the inputs of one schema edit: the page, its document, the source columns and a callback
 * that applies the changes. Save turns the edited column list into ColumnSchemaEdit actions in
 * list order and hands them to that callback. ColumnsSource must be set before Save, or Save
 * returns false without calling anything.
 */
using DataEdit.Engine.Actions.Model;
using DataEdit.Engine.Document;
using DataEdit.WPFGUI.ViewWindow.Main.Model;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.SchemaEdit.Model;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using System;
using System.Collections.Generic;

namespace DataEdit.WPFGUI.ViewWindow.SchemaEdit.Params
{
    public class SchemaEditParams
    {
        #region Data Members

        private readonly IPageData                          _documentPage;
        private readonly DataDocument                       _documentEdit;

        /// <summary>
        /// Applies the built action list; its result becomes Save's result.
        /// </summary>
        private readonly Func<List<ColumnSchemaEdit>, bool> _actionApplyChange;

        /// <summary>
        /// Set from outside after construction; Save only checks that it is present.
        /// </summary>
        private    ColumnCollection                         _columnsSource;
        #endregion

        #region Constructors

        public SchemaEditParams (IPageData documentPage, Func<List<ColumnSchemaEdit>, bool> actionApplyChange)
            {
            _documentPage          = documentPage;
            // Read once here, so later changes to the page's document are not reflected.
            _documentEdit          = _documentPage.DataDocument;

            _actionApplyChange      = actionApplyChange;
            }

        #endregion

        #region Properties

        public IPageData                        DocumentPage {
            get { return _documentPage; }
            }

        public DataDocument                     DocumentEdit {
            get { return _documentEdit; }
            }

        public ColumnCollection                 ColumnsSource {
            get { return _columnsSource; }
            set { _columnsSource = value; }
            }

        #endregion       

        #region Methods

        /// <summary>
        /// Returns false when no callback or no source columns are set; otherwise it returns
        /// whatever the callback reports.
        /// </summary>
        internal bool Save(ColumnEditItemCollection newCollection)
            {
            //execute the action
            if (_actionApplyChange == null) 
                return false;

            if (_columnsSource == null)
                return false;

            var actions             = new List<ColumnSchemaEdit>();

            // The index in the edited collection becomes the new ordinal, so the collection's
            // order is the resulting column order; e.g. an entry moved to the top gets Ordinal 0.
            for (int i = 0; i < newCollection.Count; i++)
                {
                var columnEdit      = newCollection[i].Model;
                var columnActions   = new ColumnSchemaEdit
                    {
                    ColumnID        = columnEdit.ID, 
                    Ordinal         = i,
                    Name            = columnEdit.Name,
                    StorageType     = columnEdit.ColumnType.GetValueOrDefault (),
                    };

                // A missing fill counts as Nothing, and only the field that matches the fill is
                // passed on: Copy sends the source column ID, Value sends the text, and Nothing
                // clears both.
                switch (columnEdit.NewColumnFill.GetValueOrDefault (Constant.ColumnFill.Nothing))
                    {
                    case Constant.ColumnFill.Nothing:
                        columnActions.FillColumnID  = default;
                        columnActions.FillValue     = string.Empty; 
                        break;
                    
                    case Constant.ColumnFill.Copy:
                        columnActions.FillColumnID  = columnEdit.FillColumnID;
                        columnActions.FillValue     = string.Empty; 
                        break; 

                    case Constant.ColumnFill.Value:
                        columnActions.FillColumnID  = default;
                        columnActions.FillValue     = columnEdit.FillValue; 
                        break; 
                    }

                actions.Add (columnActions);
                }


            //execute edit
            return _actionApplyChange (actions);
        }

        #endregion
        }
}
