/*
 * Exposes the main window model's commands as ICommand properties for binding, grouped into
 * address, file, navigation and view regions. Each getter builds a RelayCommand on first read from
 * an Action method and its matching Can method, and stores it in a backing field with ??=. Every
 * later read then returns that same instance. The properties hold no logic of their own: what a
 * command does and when it is enabled come entirely from the two methods it names.
 */
using System.Windows.Input;
using WelmeLio.Core.MVVM.Helper;

#pragma warning disable CS1591
// ReSharper disable once CheckNamespace
namespace DataEdit.WPFGUI.ViewWindow.Main;

public partial class WindowMainModel
{
    #region Address

    /// <summary>
    /// The command is built lazily. Because ??= assigns only while the field is null, the first
    /// read constructs it and later reads return the cached instance instead of a new one.
    /// </summary>
    public ICommand CommandLocationOpen
    {
        get
        {
            // The first argument is the execute delegate. The second, CanLocationOpen, is the
            // can-execute check that WPF consults to enable or disable controls bound to this
            // command.
            return _cmdLocationOpen ??=
                new RelayCommand(ActionLocationOpen, CanLocationOpen);
        }
    }

    #endregion

    #region File

    /// <summary>
    /// The file commands below all keep one naming rule: the backing field, the Action method and
    /// the Can method share the same suffix. Adding a command means adding all three with matching
    /// names.
    /// </summary>
    public ICommand CommandDocumentNew
    {
        get
        {
            return _cmdDocumentNew ??=
                new RelayCommand(ActionDocumentNew, CanDocumentNew);
        }
    }

    public ICommand CommandDocumentOpen
    {
        get
        {
            return _cmdDocumentOpen ??=
                new RelayCommand(ActionDocumentOpen, CanDocumentOpen);
        }
    }

    public ICommand CommandDocumentMoveTo
    {
        get
        {
            return _cmdDocumentMoveTo ??=
                new RelayCommand(ActionDocumentMoveTo, CanDocumentMoveTo);
        }
    }

    /// <summary>
    /// Recent location and recent file are separate commands with separate checks, so each can be
    /// enabled on its own.
    /// </summary>
    public ICommand CommandDocumentOpenRecentLocation
    {
        get
        {
            return _cmdDocumentOpenRecentLocation ??=
                new RelayCommand(ActionDocumentOpenRecentLocation, CanDocumentOpenRecentLocation);
        }
    }
    
    /// <summary>
    /// This instance is cached in its own field, independent of CommandDocumentOpenRecentLocation
    /// above.
    /// </summary>
    public ICommand CommandDocumentOpenRecentFile
    {
        get
        {
            return _cmdDocumentOpenRecentFile ??=
                new RelayCommand(ActionDocumentOpenRecentFile, CanDocumentOpenRecentFile);
        }
    }

    public ICommand CommandDocumentFromClipboard
    {
        get
        {
            return _cmdDocumentFromClipboard ??=
                new RelayCommand(ActionDocumentFromClipboard, CanDocumentFromClipboard);
        }
    }

    public ICommand CommandDocumentFromImport
    {
        get
        {
            return _cmdDocumentFromImport ??=
                new RelayCommand(ActionDocumentFromImport, CanDocumentFromImport);
        }
    }

    public ICommand CommandDocumentFromView
    {
        get
        {
            return _cmdDocumentFromView ??=
                new RelayCommand(ActionDocumentFromView, CanDocumentFromView);
        }
    }

    /// <summary>
    /// The three import commands each get their own RelayCommand and predicate, so enabling one
    /// says nothing about the others.
    /// </summary>
    public ICommand CommandDocumentImportAppend
    {
        get
        {
            return _cmdDocumentImportAppend ??=
                new RelayCommand(ActionDocumentImportAppend, CanDocumentImportAppend);
        }
    }

    public ICommand CommandDocumentImportJoin
    {
        get
        {
            return _cmdDocumentImportJoin ??=
                new RelayCommand(ActionDocumentImportJoin, CanDocumentImportJoin);
        }
    }

    public ICommand CommandDocumentImportClipboard
    {
        get
        {
            return _cmdDocumentImportClipboard ??=
                new RelayCommand(ActionDocumentImportClipboard, CanDocumentImportClipboard);
        }
    }

    /// <summary>
    /// Reload and Refresh are wired to different method pairs, so their enabled states can differ
    /// at the same moment.
    /// </summary>
    public ICommand CommandDocumentReload
    {
        get
        {
            return _cmdDocumentReload ??=
                new RelayCommand(ActionDocumentReload, CanDocumentReload);
        }
    }

    public ICommand CommandDocumentRefresh
    {
        get
        {
            return _cmdDocumentRefresh ??=
                new RelayCommand(ActionDocumentRefresh, CanDocumentRefresh);
        }
    }

    public ICommand CommandDocumentLock
    {
        get
        {
            return _cmdDocumentLock ??=
                new RelayCommand(ActionDocumentLock, CanDocumentLock);
        }
    }
    
    public ICommand CommandDocumentCopyPath
    {
        get
        {
            return _cmdDocumentCopyPath ??=
                new RelayCommand(ActionDocumentCopyPath, CanDocumentCopyPath);
        }
    }

    /// <summary>
    /// Close and CloseAll each have their own Can method, so closing one document and closing all
    /// are checked independently.
    /// </summary>
    public ICommand CommandDocumentClose
    {
        get
        {
            return _cmdDocumentClose ??=
                new RelayCommand(ActionDocumentClose, CanDocumentClose);
        }
    }

    public ICommand CommandDocumentCloseAll
    {
        get
        {
            return _cmdDocumentCloseAll ??=
                new RelayCommand(ActionDocumentCloseAll, CanDocumentCloseAll);
        }
    }
    
    /// <summary>
    /// The save commands that follow each pair a distinct Action method with its own Can method;
    /// none shares a check with another.
    /// </summary>
    public ICommand CommandDocumentSave
    {
        get
        {
            return _cmdDocumentSave ??=
                new RelayCommand(ActionDocumentSave, CanDocumentSave);
        }
    }

    public ICommand CommandDocumentSaveAs
    {
        get
        {
            return _cmdDocumentSaveAs ??=
                new RelayCommand(ActionDocumentSaveAs, CanDocumentSaveAs);
        }
    }
    
    public ICommand CommandDocumentSaveViewAs
    {
        get
        {
            return _cmdDocumentSaveViewAs ??=
                new RelayCommand(ActionDocumentSaveViewAs, CanDocumentSaveViewAs);
        }
    }
    
    public ICommand CommandDocumentSaveAll
    {
        get
        {
            return _cmdDocumentSaveAll ??=
                new RelayCommand(ActionDocumentSaveAll, CanDocumentSaveAll);
        }
    }

    /// <summary>
    /// This is the last command in the File region and is built the same lazy way as the rest.
    /// </summary>
    public ICommand CommandDocumentPrint
    {
        get
        {
            return _cmdDocumentPrint ??=
                new RelayCommand(ActionDocumentPrint, CanDocumentPrint);
        }
    }
    #endregion

    #region Navigate

    #region Find

    /// <summary>
    /// This opens the Navigate region's Find subregion. Its path command is cached like every other
    /// command here.
    /// </summary>
    public ICommand CommandNavigatePath
    {
        get
        {
            return _cmdNavigatePath ??=
                new RelayCommand(ActionNavigatePath, CanNavigatePath);
        }
    }

    public ICommand CommandDocumentFindShow
    {
        get
        {
            return _cmdDocumentFindShow ??=
                new RelayCommand(ActionDocumentFindShow, CanDocumentFindShow);
        }
    }
    /// <summary>
    /// CommandExecuteShow sits under Find but wires its own ActionExecuteShow and CanExecuteShow
    /// pair.
    /// </summary>
    public ICommand CommandExecuteShow
    {
        get
        {
            return _cmdExecuteShow ??=
                new RelayCommand(ActionExecuteShow, CanExecuteShow);
        }
    }
    #endregion
    /// <summary>
    /// CommandActivateArea lies between the Find and MoveTo subregions, outside both, yet is built
    /// in the same way.
    /// </summary>
    public ICommand CommandActivateArea
    {
        get
        {
            return _cmdActivateArea ??=
                new RelayCommand(ActionActivateArea, CanActivateArea);
        }
    }
    #region MoveTo

    public ICommand CommandNavigateDocument
    {
        get
        {
            return _cmdNavigateDocument ??=
                new RelayCommand(ActionNavigateDocument, CanNavigateDocument);
        }
    }

    public ICommand CommandNavigateView
    {
        get
        {
            return _cmdNavigateView ??=
                new RelayCommand(ActionNavigateView, CanNavigateView);
        }
    }

    /// <summary>
    /// The column-width, row and column goto commands are three separate instances, each with its
    /// own check.
    /// </summary>
    public ICommand CommandNavigateGotoColumnWidth
    {
        get
        {
            return _cmdNavigateGotoColumnWidth ??=
                new RelayCommand(ActionNavigateGotoColumnWidth, CanNavigateGotoColumnWidth);
        }
    }

    public ICommand CommandNavigateGotoRow
    {
        get
        {
            return _cmdNavigateGotoRow ??=
                new RelayCommand(ActionNavigateGotoRow, CanNavigateGotoRow);
        }
    }

    public ICommand CommandNavigateGotoColumn
    {
        get
        {
            return _cmdNavigateGotoColumn ??=
                new RelayCommand(ActionNavigateGotoColumn, CanNavigateGotoColumn);
        }
    }

    #endregion

    #endregion

    #region Views

    #region Filter

    /// <summary>
    /// This opens the Views region's Filter subregion. The quick filter and the full filter use
    /// distinct method pairs.
    /// </summary>
    public ICommand CommandViewShowQuickFilter
    {
        get
        {
            return _cmdViewShowQuickFilter ??=
                new RelayCommand(ActionViewShowQuickFilter, CanViewShowQuickFilter);
        }
    }

    public ICommand CommandViewShowFilter
    {
        get
        {
            return _cmdViewShowFilter ??=
                new RelayCommand(ActionViewShowFilter, CanViewShowFilter);
        }
    }

    public ICommand CommandViewShowDuplicateRows
    {
        get
        {
            return _cmdViewShowDuplicateRows ??=
                new RelayCommand(ActionViewShowDuplicateRows, CanViewShowDuplicateRows);
        }
    }

    public ICommand CommandViewShowConstruct
    {
        get
        {
            return _cmdViewShowConstruct ??=
                new RelayCommand(ActionViewShowConstruct, CanViewShowConstruct);
        }
    }

    public ICommand CommandViewDuplicateCurrent
    {
        get
        {
            return _cmdViewDuplicateCurrent ??=
                new RelayCommand(ActionViewDuplicateCurrent, CanViewDuplicateCurrent);
        }
    }

    /// <summary>
    /// CommandMessageBarClose is placed among the filter commands but is otherwise an ordinary
    /// cached command with its own pair.
    /// </summary>
    public ICommand CommandMessageBarClose
    {
        get
        {
            return _cmdMessageBarClose ??=
                new RelayCommand(ActionMessageBarClose, CanMessageBarClose);
        }
    }

    public ICommand CommandViewCloseCurrent
    {
        get
        {
            return _cmdViewCloseCurrent ??=
                new RelayCommand(ActionViewCloseCurrent, CanViewCloseCurrent);
        }
    }

    /// <summary>
    /// The inclusive and exclusive filter-add commands are separate instances with separate
    /// predicates.
    /// </summary>
    public ICommand CommandViewShowFilterAddInclusive
    {
        get
        {
            return _cmdViewShowFilterAddInclusive ??=
                new RelayCommand(ActionViewShowFilterAddInclusive, CanViewShowFilterAddInclusive);
        }
    }

    public ICommand CommandViewShowFilterAddExclusive
    {
        get
        {
            return _cmdViewShowFilterAddExclusive ??=
                new RelayCommand(ActionViewShowFilterAddExclusive, CanViewShowFilterAddExclusive);
        }
    }
    #endregion

    /// <summary>
    /// This command comes after the Filter subregion closes and belongs directly to Views.
    /// </summary>
    public ICommand CommandViewShowConstructFromSearch
    {
        get
        {
            return _cmdViewShowConstructFromSearch ??=
                new RelayCommand(ActionViewShowConstructFromSearch, CanViewShowConstructFromSearch);
        }
    }

    public ICommand CommandViewSetLoad
    {
        get
        {
            return _cmdViewSetLoad ??=
                new RelayCommand(ActionViewSetLoad, CanViewSetLoad);
        }
    }

    public ICommand CommandViewSetSave
    {
        get
        {
            return _cmdViewSetSave ??=
                new RelayCommand(ActionViewSetSave, CanViewSetSave);
        }
    }

    /// <summary>
    /// LayoutCopy, LayoutPaste and LayoutPasteAll each keep their own cached instance and check.
    /// </summary>
    public ICommand CommandViewLayoutCopy
    {
        get
        {
            return _cmdViewLayoutCopy ??=
                new RelayCommand(ActionViewLayoutCopy, CanViewLayoutCopy);
        }
    }

    public ICommand CommandViewLayoutPaste
    {
        get
        {
            return _cmdViewLayoutPaste ??=
                new RelayCommand(ActionViewLayoutPaste, CanViewLayoutPaste);
        }
    }

    /// <summary>
    /// This is the last view command. Like every property in this class, it returns the same
    /// RelayCommand on each read after the first.
    /// </summary>
    public ICommand CommandViewLayoutPasteAll
    {
        get
        {
            return _cmdViewLayoutPasteAll ??=
                new RelayCommand(ActionViewLayoutPasteAll, CanViewLayoutPasteAll);
        }
    }

    #endregion
}
