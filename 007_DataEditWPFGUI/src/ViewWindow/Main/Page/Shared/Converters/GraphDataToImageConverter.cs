/*
 * Turns graph data into an image for binding. The runtime type of the value picks the chart: a
 * bar, line or scatter chart, or a pie chart. The chart is drawn off-screen at a fixed size and
 * encoded as PNG. The PNG is then loaded into a frozen BitmapImage. Null or any other type gives
 * no image.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using DataEdit.WPFGUI.Model.GraphData;
using LiveChartsCore;
using LiveChartsCore.Defaults;
using LiveChartsCore.SkiaSharpView;
using LiveChartsCore.SkiaSharpView.SKCharts;
using SkiaSharp;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Converters
{
    /// <summary>
    /// Draws the graph data of the graph panel (bars, lines, plotted points or pie slices) with the
    /// charting library and returns the picture as an ImageSource; null for no data.
    /// </summary>
    [ValueConversion(typeof(GraphDataBase), typeof(ImageSource))]
    public class GraphDataToImageConverter : IValueConverter
    {
        /// <summary>
        /// Pixel size of each rendered chart, set before drawing.
        /// </summary>
        private const int GRAPH_WIDTH = 800;
        private const int GRAPH_HEIGHT = 500;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            InMemorySkiaSharpChart chart;
            switch (value)
            {
                case GraphDataBar bar:
                    chart = new SKCartesianChart
                    {
                        Series = new ISeries[] { new ColumnSeries<double> { Values = bar.Values } },
                        XAxes = new[] { new Axis { Labels = bar.Labels } }
                    };
                    break;
                case GraphDataLine line:
                    chart = new SKCartesianChart
                    {
                        Series = new ISeries[] { new LineSeries<double> { Values = line.Values } },
                        XAxes = new[] { new Axis { Labels = line.Labels } }
                    };
                    break;
                case GraphDataPlot plot:
                    chart = new SKCartesianChart
                    {
                        Series = new ISeries[] { new ScatterSeries<ObservablePoint> { Values = plot.Values } }
                    };
                    break;
                case GraphDataPie pie:
                    // The pie data's values serve directly as the chart's series.
                    chart = new SKPieChart { Series = pie.Values };
                    break;
                default:
                    return null;
            }

            chart.Width = GRAPH_WIDTH;
            chart.Height = GRAPH_HEIGHT;

            // The Skia image and its encoded bytes are disposed once the bitmap has read them.
            using (SKImage image = chart.GetImage())
            using (SKData data = image.Encode(SKEncodedImageFormat.Png, 100))
            {
                var bitmap = new BitmapImage();
                bitmap.BeginInit();
                // OnLoad makes EndInit read the whole stream at once, so the bitmap does not need
                // the stream afterwards.
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                // ToArray copies the bytes, so the bitmap does not depend on the SKData disposed
                // below.
                bitmap.StreamSource = new MemoryStream(data.ToArray());
                bitmap.EndInit();
                // Freezing makes the bitmap read-only, so other threads can use it.
                bitmap.Freeze();
                return bitmap;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The conversion works one way only.
            throw new NotSupportedException();
        }
    }
}
