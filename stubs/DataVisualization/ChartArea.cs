// Stand-in for the .NET Framework chart (System.Windows.Forms.DataVisualization), whose Mono copy
// does not run: only the members that this project calls.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>
    /// A plot of the chart with its four axes and two cursors.
    /// </summary>
    public class ChartArea : ChartElement
    {
        public ChartArea(string name)
            : base(name)
        {
            AxisX = new Axis(this, AxisName.X);
            AxisX2 = new Axis(this, AxisName.X2);
            AxisY = new Axis(this, AxisName.Y);
            AxisY2 = new Axis(this, AxisName.Y2);
            CursorX = new Cursor(this, true);
            CursorY = new Cursor(this, false);
        }

        public Axis AxisX { get; }
        public Axis AxisX2 { get; }
        public Axis AxisY { get; }
        public Axis AxisY2 { get; }
        public Cursor CursorX { get; }
        public Cursor CursorY { get; }

        internal IEnumerable<Axis> Axes => new[] { AxisX, AxisX2, AxisY, AxisY2 };

        internal Axis GetAxis(bool isX, AxisType axisType)
        {
            if (isX)
            {
                return axisType == AxisType.Primary ? AxisX : AxisX2;
            }
            return axisType == AxisType.Primary ? AxisY : AxisY2;
        }
    }

    /// <summary>
    /// An axis: its range, automatic until set, and the view of it that is shown.
    /// </summary>
    public class Axis
    {
        private readonly ChartArea area;
        private double minimum = double.NaN;
        private double maximum = double.NaN;

        internal Axis(ChartArea area, AxisName axisName)
        {
            this.area = area;
            AxisName = axisName;
            ScaleView = new AxisScaleView(this);
        }

        public AxisName AxisName { get; }
        public AxisScaleView ScaleView { get; }
        public List<StripLine> StripLines { get; } = new List<StripLine>();
        public double Interval { get; set; } = double.NaN;
        public double IntervalOffset { get; set; }

        /// <summary>
        /// The least value of the series on this axis until set; 0 with none.
        /// </summary>
        public double Minimum
        {
            get
            {
                return !double.IsNaN(minimum) ? minimum : Values().DefaultIfEmpty(0).Min();
            }
            set
            {
                minimum = value;
                Invalidate();
            }
        }

        /// <summary>
        /// The greatest value of the series on this axis until set; 1 with none, and the least
        /// plus 1 where all are equal, so that the range is never empty.
        /// </summary>
        public double Maximum
        {
            get
            {
                if (!double.IsNaN(maximum))
                {
                    return maximum;
                }
                double[] values = Values();
                if (values.Length == 0)
                {
                    return 1;
                }
                double least = values.Min();
                double greatest = values.Max();
                return greatest > least ? greatest : least + 1;
            }
            set
            {
                maximum = value;
                Invalidate();
            }
        }

        internal bool IsHorizontal => AxisName == AxisName.X || AxisName == AxisName.X2;

        /// <summary>
        /// The value at a pixel of the chart, linear over the plot between the view's minimum and
        /// maximum; Y grows upward.
        /// </summary>
        public double PixelPositionToValue(double position)
        {
            Rectangle plot = area.Chart.PlotRectangle;
            double ratio = IsHorizontal ? (position - plot.Left) / plot.Width : (plot.Bottom - position) / plot.Height;
            return ScaleView.ViewMinimum + ratio * (ScaleView.ViewMaximum - ScaleView.ViewMinimum);
        }

        /// <summary>
        /// The pixels of values; Convert.ToInt32 throws OverflowException for one beyond Int32.
        /// </summary>
        internal int[] ToPixels(IEnumerable<double> values)
        {
            Rectangle plot = area.Chart.PlotRectangle;
            double viewMinimum = ScaleView.ViewMinimum;
            double viewSpan = ScaleView.ViewMaximum - viewMinimum;
            return values.Select(value => (value - viewMinimum) / viewSpan)
                .Select(ratio => IsHorizontal ? Convert.ToInt32(plot.Left + ratio * plot.Width) : Convert.ToInt32(plot.Bottom - ratio * plot.Height))
                .ToArray();
        }

        internal void Invalidate()
        {
            area.Chart?.Invalidate();
        }

        private double[] Values()
        {
            IEnumerable<Series> series = area.Chart?.Series ?? Enumerable.Empty<Series>();
            return series.Where(s => (IsHorizontal ? s.AxisX : s.AxisY) == this).SelectMany(s => s.Points)
                .Select(point => IsHorizontal ? point.XValue : point.YValues[0]).ToArray();
        }
    }

    /// <summary>
    /// The part of an axis that is shown: the whole axis until zoomed, with the zooms that can be undone.
    /// </summary>
    public class AxisScaleView
    {
        private readonly Axis axis;
        private readonly List<double[]> savedViews = new List<double[]>();
        private double position = double.NaN;
        private double size = double.NaN;

        internal AxisScaleView(Axis axis)
        {
            this.axis = axis;
        }

        public bool Zoomable { get; set; } = true;

        /// <summary>
        /// Where the view starts; NaN: not zoomed.
        /// </summary>
        public double Position
        {
            get { return position; }
            set
            {
                position = value;
                axis.Invalidate();
            }
        }

        /// <summary>
        /// The width of the view; NaN: not zoomed.
        /// </summary>
        public double Size
        {
            get { return size; }
            set
            {
                size = value;
                axis.Invalidate();
            }
        }

        public double ViewMinimum => double.IsNaN(Size) || double.IsNaN(Position) ? axis.Minimum : Position;

        public double ViewMaximum => double.IsNaN(Size) ? axis.Maximum : ViewMinimum + Size;

        public void Zoom(double viewPosition, double viewSize, DateTimeIntervalType viewSizeType, bool saveState)
        {
            if (saveState)
            {
                savedViews.Add(new[] { Position, Size });
            }
            Position = viewPosition;
            Size = viewSize;
        }

        /// <summary>
        /// Back to the view saved numberOfViews zooms ago, 0 meaning the first; with none saved,
        /// not zoomed.
        /// </summary>
        public void ZoomReset(int numberOfViews)
        {
            double[] view = { double.NaN, double.NaN };
            if (savedViews.Count > 0)
            {
                int index = numberOfViews == 0 ? 0 : Math.Max(0, savedViews.Count - numberOfViews);
                view = savedViews[index];
                savedViews.RemoveRange(index, savedViews.Count - index);
            }
            Position = view[0];
            Size = view[1];
        }

        public void Scroll(double newPosition)
        {
            Position = newPosition;
        }
    }

    /// <summary>
    /// The cursor of an area along X or Y, with the user's selection on the axis that AxisType names.
    /// </summary>
    public class Cursor
    {
        private readonly bool isX;

        internal Cursor(ChartArea chartArea, bool isX)
        {
            ChartArea = chartArea;
            this.isX = isX;
        }

        public AxisType AxisType { get; set; }
        public double SelectionStart { get; set; } = double.NaN;
        public double SelectionEnd { get; set; } = double.NaN;
        public bool IsUserSelectionEnabled { get; set; }

        internal ChartArea ChartArea { get; }
        internal Axis Axis => ChartArea.GetAxis(isX, AxisType);
    }

    /// <summary>
    /// A line across the plot at IntervalOffset on its axis.
    /// </summary>
    public class StripLine
    {
        public double IntervalOffset { get; set; }
        public Color BorderColor { get; set; }
    }
}
