using DataEdit.Engine.Document;
using DataEdit.Engine.Resource;
using DataEdit.WPFGUI.ViewWindow.Grid.Constants;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Constants;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.ViewModels;
using DataEdit.WPFGUI.ViewWindow.Main.ViewModels.Search;
using DataEdit.WPFGUI.ViewWindow.Main.Visual;
using DataEdit.WPFGUI.ViewWindow.Main.Visual.Constants;
using DataEdit.WPFGUI.ViewWindow.Main.Visual.Helpers;
using DataEdit.WPFGUI.ViewWindow.Main.Widgets;
using DataEdit.WPFGUI.ViewWindow.Main.Widgets.Container;
using DataEdit.WPFGUI.ViewWindow.Main.Widgets.Helpers;
using DataEdit.WPFGUI.ViewWindow.Main.Widgets.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Widgets.Panel;
using DataEdit.WPFGUI.ViewWindow.Main.Widgets.Panel.Menu;
using DataEdit.WPFGUI.ViewWindow.Main.Widgets.Panel.Menu.Config;
using DataEdit.WPFGUI.ViewWindow.Main.Widgets.Panel.Row;
using DataEdit.WPFGUI.ViewWindow.Main.Widgets.Panel.Search;
using WelmeLio.ApplicationCore.UpdateHandler;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.Interface;
using WelmeLio.Core.MVVM.Interface.DragDrop;
using WelmeLio.Core.Safe;
using WelmeLio.Core.Text.Construct;
using WPFGUI.Visuals;

#pragma warning disable CS1591
// ReSharper disable once CheckNamespace
namespace DataEdit.WPFGUI.ViewWindow.Main;

using Engine.Config;
using Engine.Document.Data;
using Engine.Document.Shared;
using Engine.Execute;
using Engine.Task;
using Engine.Utility;
using Engine.UtilityClasses;
using Engine.View;
using Engine.View.Column;
using Engine.View.Filter;
using Engine.View.Shared;
using Engine.View.Sort;
using Config;

public partial class WindowMainModel : BaseWindowViewModel, IPageContainer, IDropable
{}
