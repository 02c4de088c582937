/*
 * Cell presentation effect that, for text cells inside the grid's selection bounds, replaces the
 * shown text with SelectText in italics. Setting SelectText to a different value redraws the whole
 * grid so every selected cell picks up the new text through Apply.
 */
using System;

using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Presenter;

using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using DataApp.Shared.WPFGUI.Services;
using DataApp.Shared.WPFGUI.AppearanceManagement.Model;

namespace DataEdit.WPFGUI.ViewWindow.Main.PanelSub.Effects
    {
    public class CellEditEffect : ICellPresentEffect
        {
		#region Members

		private readonly IDocumentView      _gridModel;
        private string                      _selectText = string.Empty;
        private readonly GridSchemeHighlight _gridSchemeHighlight;

		#endregion // Members
        
        #region Constructors
        
        public CellEditEffect( IDocumentView gridModel )
            {
            _gridModel        = gridModel;
            // Uses the highlight scheme of the application's visual service when it is a
            // DataEditAppVisualService, otherwise builds a new scheme.
            _gridSchemeHighlight = (ApplicationInstance.Current.Services.Locate<IAppVisualService>() as DataEditAppVisualService)?.SchemeHighlight
                ?? GridSchemeHighlight.CreateSchema();
            }

        #endregion		// Constructors
        
        #region Properties
        
        public string SelectText
            {
            get => _selectText;

            set
                {
                // The comparison is exact, so switching between null and an empty string still
                // redraws, although Apply shows both the same way.
                if( ! object.Equals( _selectText, value ) )
                    {
                    _selectText = value;
                    _gridModel.RedrawAll( );
                    }
                }
            }

		#endregion		// Properties

		#region Methods
		#region Public Methods

		public void Apply( ICellPresenter cellPresenter )
            {
            if( cellPresenter is not CellPresenterCellText asTextPresenter )
                return;
            
            // Cells outside the selection rectangle are left as presented.
            if( ! _gridModel.Selection.Bounds.Contains( cellPresenter.Column, cellPresenter.Row ) )
                return;
            
            // Null or empty text shows a muted placeholder; other text keeps the presenter's
            // current color.
            if( string.IsNullOrEmpty( _selectText ) )
                {
                asTextPresenter.CellText  = "[Empty]";
                asTextPresenter.TextColor = _gridSchemeHighlight.TextColorMuted;
                }
            else
                {
                asTextPresenter.CellText = _selectText;
                }

            asTextPresenter.IsItalic  = true;
			}

		#endregion // Public Methods
		#endregion // Methods
        }
    }
