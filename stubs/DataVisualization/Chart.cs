// Stand-in for the .NET Framework chart (System.Windows.Forms.DataVisualization), whose Mono copy
// does not run: only the members that this project calls, painted plainly.
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Forms = System.Windows.Forms;

namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>
    /// A chart: its areas with their axes, its series drawn as lines, and the user's selection drag.
    /// </summary>
    public class Chart : Forms.Control
    {
        /// <summary>
        /// This stub always places the plot 30 pixels inside the client area. The .NET chart lays
        /// out its plot around its titles, axis labels and legends.
        /// </summary>
        private const int PLOT_MARGIN = 30;
        private Point? _selectionPress;
        private bool _isSelecting;

        public Chart()
        {
            ChartAreas = new ChartElementCollection<ChartArea>(this);
            Series = new ChartElementCollection<Series>(this);
            DoubleBuffered = true;
            ResizeRedraw = true;
        }

        public ChartElementCollection<ChartArea> ChartAreas { get; }
        public ChartElementCollection<Series> Series { get; }

        public event EventHandler<ViewEventArgs> AxisViewChanged;
        public event EventHandler<CursorEventArgs> SelectionRangeChanging;
        public event EventHandler<CursorEventArgs> SelectionRangeChanged;

        /// <summary>
        /// The client area less the margin: where the series are drawn.
        /// </summary>
        internal Rectangle PlotRectangle
        {
            get
            {
                Rectangle plot = ClientRectangle;
                plot.Inflate(-PLOT_MARGIN, -PLOT_MARGIN);
                return plot;
            }
        }

        private IEnumerable<Cursor> SelectionCursors
        {
            get
            {
                return ChartAreas.SelectMany(area => new[] { area.CursorX, area.CursorY })
                    .Where(cursor => cursor.IsUserSelectionEnabled).ToList();
            }
        }

        /// <summary>
        /// This stub paints only the plot border, each series as a blue polyline, and the strip
        /// lines. The .NET chart also draws axes, labels and grid lines, and draws each series in
        /// its own colour and chart type.
        /// </summary>
        protected override void OnPaint(Forms.PaintEventArgs e)
        {
            Graphics graphics = e.Graphics;
            Rectangle plot = PlotRectangle;
            graphics.Clear(Color.White);
            graphics.DrawRectangle(Pens.Black, plot);
            graphics.SetClip(plot);
            foreach (Series series in Series)
            {
                int[] x = series.AxisX.ToPixels(series.Points.Select(point => point.XValue));
                int[] y = series.AxisY.ToPixels(series.Points.Select(point => point.YValues[0]));
                if (x.Length > 1)
                {
                    graphics.DrawLines(Pens.Blue, x.Zip(y, (pixelX, pixelY) => new Point(pixelX, pixelY)).ToArray());
                }
            }
            foreach (Axis axis in ChartAreas.SelectMany(area => area.Axes))
            {
                foreach (StripLine line in axis.StripLines)
                {
                    int pixel = axis.ToPixels(new[] { line.IntervalOffset })[0];
                    using (Pen pen = new Pen(line.BorderColor))
                    {
                        if (axis.IsHorizontal)
                        {
                            graphics.DrawLine(pen, pixel, plot.Top, pixel, plot.Bottom);
                        }
                        else
                        {
                            graphics.DrawLine(pen, plot.Left, pixel, plot.Right, pixel);
                        }
                    }
                }
            }
            graphics.ResetClip();
            base.OnPaint(e);
        }

        protected override void OnMouseDown(Forms.MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == Forms.MouseButtons.Left)
            {
                _selectionPress = e.Location;
                _isSelecting = false;
            }
        }

        protected override void OnMouseMove(Forms.MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (e.Button != Forms.MouseButtons.Left || _selectionPress == null)
            {
                return;
            }
            _isSelecting = true;
            Point press = _selectionPress.Value;
            foreach (Cursor cursor in SelectionCursors)
            {
                Axis axis = cursor.Axis;
                double start = axis.PixelPositionToValue(axis.IsHorizontal ? press.X : press.Y);
                double end = axis.PixelPositionToValue(axis.IsHorizontal ? e.X : e.Y);
                SelectionRangeChanging?.Invoke(this, new CursorEventArgs(cursor.ChartArea, axis, start, end));
                cursor.SelectionStart = start;
                cursor.SelectionEnd = end;
            }
        }

        protected override void OnMouseUp(Forms.MouseEventArgs e)
        {
            base.OnMouseUp(e);
            bool isSelecting = _isSelecting && e.Button == Forms.MouseButtons.Left;
            _selectionPress = null;
            _isSelecting = false;
            if (!isSelecting)
            {
                return;
            }
            IEnumerable<Cursor> cursors = SelectionCursors;
            foreach (Cursor cursor in cursors)
            {
                SelectionRangeChanged?.Invoke(this,
                    new CursorEventArgs(cursor.ChartArea, cursor.Axis, cursor.SelectionStart, cursor.SelectionEnd));
            }
            foreach (Cursor cursor in cursors)
            {
                double size = Math.Abs(cursor.SelectionEnd - cursor.SelectionStart);
                // NaN, a cleared selection, fails this test as well as an empty one.
                if (cursor.Axis.ScaleView.Zoomable && size > 0)
                {
                    cursor.Axis.ScaleView.Zoom(Math.Min(cursor.SelectionStart, cursor.SelectionEnd), size,
                        DateTimeIntervalType.Auto, true);
                    AxisViewChanged?.Invoke(this, new ViewEventArgs(cursor.ChartArea, cursor.Axis));
                }
            }
        }
    }

    /// <summary>
    /// What a chart holds by name: a chart area or a series.
    /// </summary>
    public abstract class ChartElement
    {
        internal Chart Chart;

        protected ChartElement(string name)
        {
            Name = name;
        }

        public string Name { get; }

        internal virtual void Attach(Chart chart)
        {
            Chart = chart;
        }
    }

    /// <summary>
    /// The chart areas or series of a chart, by position and by name.
    /// </summary>
    public class ChartElementCollection<T> : IEnumerable<T> where T : ChartElement
    {
        private readonly List<T> items = new List<T>();
        private readonly Chart chart;

        internal ChartElementCollection(Chart chart)
        {
            this.chart = chart;
        }

        public T this[int index] => items[index];

        public T this[string name] => items.First(item => item.Name == name);

        /// <summary>
        /// This stub accepts a second element with a name already in the collection. The .NET chart
        /// throws ArgumentException for a duplicate name.
        /// </summary>
        public void Add(T item)
        {
            items.Add(item);
            item.Attach(chart);
            chart.Invalidate();
        }

        public bool Contains(T item) => items.Contains(item);

        public IEnumerator<T> GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ViewEventArgs : EventArgs
    {
        public ViewEventArgs(ChartArea chartArea, Axis axis)
        {
            ChartArea = chartArea;
            Axis = axis;
        }

        public ChartArea ChartArea { get; }
        public Axis Axis { get; }
    }

    public class CursorEventArgs : EventArgs
    {
        public CursorEventArgs(ChartArea chartArea, Axis axis, double selectionStart, double selectionEnd)
        {
            ChartArea = chartArea;
            Axis = axis;
            NewSelectionStart = selectionStart;
            NewSelectionEnd = selectionEnd;
        }

        public ChartArea ChartArea { get; }
        public Axis Axis { get; }
        public double NewSelectionStart { get; }
        public double NewSelectionEnd { get; }
    }

    public enum AxisType
    {
        Primary,
        Secondary,
    }

    public enum AxisName
    {
        X,
        Y,
        X2,
        Y2,
    }

    /// <summary>
    /// This stub has only Auto. The .NET enum also has members for plain numbers and for date and
    /// time units.
    /// </summary>
    public enum DateTimeIntervalType
    {
        Auto,
    }
}
