using System;
using DataEdit.WPFGUI.Model.GraphData;
using DataEdit.WPFGUI.ViewWindow.GraphViewer.Constant;
using DataEdit.WPFGUI.ViewWindow.GraphViewer.Params;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.MVVM.Helper;

namespace DataEdit.WPFGUI.ViewWindow.GraphViewer
{
    /// <summary>
    /// Shows a graph of the graph panel in a window of its own, where it can be zoomed and drawn
    /// again from its source.
    /// </summary>
    public class WindowGraphViewerModel : BaseWindowViewModel
    {
        private const double ZoomStep = 1.25;
        private const double ZoomMinimum = 0.25;
        private const double ZoomMaximum = 8;

        private GraphViewerParams _parameters;
        private GraphDataBase _graph;
        private double _zoom = 1;
        private RelayCommand _cmdZoom;
        private RelayCommand _cmdRefresh;

        public GraphViewerParams Parameters
        {
            get => _parameters;
            set
            {
                _parameters = value;
                Refresh();
                RaisePropertyChanged(nameof(Parameters));
                RaisePropertyChanged(nameof(GraphName));
            }
        }

        public string GraphName => _parameters?.GraphName ?? string.Empty;

        /// <summary>The graph drawn.</summary>
        public GraphDataBase Graph
        {
            get => _graph;
            private set => SetAndNotify(ref _graph, value);
        }

        /// <summary>The scale the graph is drawn at (1 is its own size).</summary>
        public double Zoom
        {
            get => _zoom;
            private set => SetAndNotify(ref _zoom, value);
        }

        /// <summary>Zooms in, out or back, as the parameter (a <see cref="ZoomDirection"/>) says.</summary>
        public RelayCommand CommandZoom => _cmdZoom ??= new RelayCommand(ActionZoom, CanZoom);

        /// <summary>Draws the graph again from its source.</summary>
        public RelayCommand CommandRefresh => _cmdRefresh ??= new RelayCommand(objParam => Refresh(), objParam => _parameters?.GraphSource != null);

        private void ActionZoom(object objParam)
        {
            switch (ToDirection(objParam))
            {
                case ZoomDirection.In:
                    Zoom = Math.Min(ZoomMaximum, Zoom * ZoomStep);
                    break;
                case ZoomDirection.Out:
                    Zoom = Math.Max(ZoomMinimum, Zoom / ZoomStep);
                    break;
                case ZoomDirection.Reset:
                    Zoom = 1;
                    break;
            }
        }

        private bool CanZoom(object objParam)
        {
            switch (ToDirection(objParam))
            {
                case ZoomDirection.In:
                    return Zoom < ZoomMaximum;
                case ZoomDirection.Out:
                    return Zoom > ZoomMinimum;
                case ZoomDirection.Reset:
                    return Zoom != 1;
            }
            return false;
        }

        /// <summary>The direction given as the enum or as its name (from XAML).</summary>
        private static ZoomDirection? ToDirection(object objParam)
        {
            if (objParam is ZoomDirection direction)
            {
                return direction;
            }

            return Enum.TryParse(objParam as string, out ZoomDirection parsed) ? parsed : (ZoomDirection?)null;
        }

        private void Refresh()
        {
            Graph = _parameters?.GraphSource?.Invoke();
        }
    }
}
