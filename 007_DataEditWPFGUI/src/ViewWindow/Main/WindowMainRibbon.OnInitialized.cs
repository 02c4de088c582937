/*
 * Attaches the main ribbon window's event handlers once WPF initializes it. These cover key
 * presses, hyperlink navigation, the three summary and document buttons, grid resizing, and the
 * tab control's selection, focus and drop events. A derived tab item style then gives every tab
 * item mouse-move and drag-continuation handlers, which pair with the tab control's DragEnter and
 * Drop handlers for dragging tabs.
 */
using System;
using System.ComponentModel;
using System.Printing;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.TextFormatting;
using System.Windows.Navigation;
using System.Xml.Serialization;
using DataApp.Shared.Engine;
using DataApp.Shared.WPFGUI;
using DataEdit.Engine;
using DataEdit.WPFGUI.Resources;
using DataEdit.WPFGUI.ViewWindow.Main.Control;
using Fluent;
using ICSharpCode.AvalonEdit.Rendering;
using RonsPlace.ApplicationCore.Boot.Options;
using RonsPlace.ApplicationCore.WPF.Banner.Interfaces;
using RonsPlace.Core.Architecture.Komand;
using RonsPlace.Core.Expression;
using RonsPlace.Core.IO.Native;
using RonsPlace.Core.MVVM;
using RonsPlace.Core.MVVM.Visibility;
using RonsPlace.Core.Text;
using RonsPlace.Core.TextTable.Structure.Cells;
using RonsPlace.Core.WEBEngine;
using RonsPlace.Core.WEBEngine.Statistics;
using RonsPlace.Core.WPFGUI.Alerts;
using RonsPlace.Core.WPFGUI.Alerts.Native;
using RonsPlace.Core.WPFGUI.Controls;
using RonsPlace.Core.WPFGUI.Dock;
using RonsPlace.Core.WPFGUI.Dock.Interfaces;
using RonsPlace.Core.WPFGUI.Extensions.ControlExtensions;
using RonsPlace.Core.WPFGUI.TextEditor.Document.Ace;
using RonsPlace.Core.WPFGUI.TextEditor.Document.Transform.Components.Space;
using RonsPlace.Core.WPFGUI.TextEditor.Ribbon.Commands;
using RonsPlace.Core.WPFGUI.TextGetterSetter;
using RonsPlace.Core.WPFGUI.Visuals;
using ScottPlot;
using ScottPlot.Plottables;
using Brushes = System.Windows.Media.Brushes;
using ComboBox = System.Windows.Controls.ComboBox;
using CornerRadius = System.Windows.CornerRadius;
using DataGrid = RonsPlace.Core.WPFGUI.Controls.DataGrid;
using DataGridCell = System.Windows.Controls.DataGridCell;
using Font = System.Drawing.Font;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using ListBox = System.Windows.Controls.ListBox;
using MessageBox = System.Windows.MessageBox;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;
using MouseEventHandler = System.Windows.Input.MouseEventHandler;
using Orientation = System.Windows.Controls.Orientation;
using Panel = System.Windows.Controls.Panel;
using Point = System.Windows.Point;
using Size = System.Windows.Size;
using TabControl = RonsPlace.Core.WPFGUI.Controls.TabControlEx;
using TextAlignment = System.Windows.TextAlignment;
using Clipboard = System.Windows.Clipboard;
using DataObject = System.Windows.DataObject;
using DragDrop = System.Windows.DragDrop;
using DragDropEffects = System.Windows.DragDropEffects;
using DragEventArgs = System.Windows.DragEventArgs;
using RequestNavigateEventArgs = System.Windows.Navigation.RequestNavigateEventArgs;
using RonsPlace.Core.TextTable.Structure;
using RonsPlace.Core.WPFGUI.TextGetterSetter.SpecificGetterSetter;

namespace DataEdit.WPFGUI.ViewWindow.Main
{
	/// <summary>
	/// Interaction logic for WindowMainRibbon.xaml
	/// </summary>
	public partial class WindowMainRibbon : RibbonWindow, IBannerWindow
	{
		protected override void OnInitialized(EventArgs e)
		{
			// Base runs first so the Initialized event and the ribbon window's own setup happen
			// before these subscriptions are added.
			base.OnInitialized(e);

			// PreviewKeyDown tunnels from the window downward, so this handler sees key presses
			// before the focused control does.
			PreviewKeyDown += WindowMain_OnPreviewKeyDown;
			// Registering the routed event on the window catches RequestNavigate bubbling up from
			// any Hyperlink inside it, because a Hyperlink in a plain Window does not open its
			// NavigateUri on its own.
			AddHandler(System.Windows.Documents.Hyperlink.RequestNavigateEvent, new RequestNavigateEventHandler(Hyperlink_OnRequestNavigate));

			buttomDocument.Click += buttomDocument_Click;
			// The length and total buttons go to the text summary and number summary handlers
			// respectively.
			buttomLength.Click += buttomSummaryText_Click;
			buttomTotal.Click += buttomSummaryNumbers_Click;

			gridMain.SizeChanged += gridMain_OnSizeChanged;

			tabMain.SelectionChanged += TabControl_SelectionChanged;
			tabMain.GotFocus += TabControl_GotFocus;
			tabMain.DragEnter += tabcontrol_DragEnter;
			tabMain.Drop += tabcontrol_Drop;

			// The base style may be null when no container style is set. The new style then
			// targets TabItem, and otherwise it derives via BasedOn so the existing setters are
			// kept rather than replaced.
			System.Windows.Style baseStyle = tabMain.ItemContainerStyle;
			System.Windows.Style tabItemStyle = new System.Windows.Style(baseStyle?.TargetType ?? typeof(System.Windows.Controls.TabItem), baseStyle);
			// EventSetters reach every generated TabItem container, including tabs added later,
			// which a one-time per-item subscription would miss.
			tabItemStyle.Setters.Add(new EventSetter(MouseMoveEvent, new MouseEventHandler(tabitem_MouseMove)));
			tabItemStyle.Setters.Add(new EventSetter(QueryContinueDragEvent, new QueryContinueDragEventHandler(tabitem_QueryContinueDrag)));
			// Assigning the style makes the tab control restyle its item containers with the added
			// handlers.
			tabMain.ItemContainerStyle = tabItemStyle;
		}
	}
}
