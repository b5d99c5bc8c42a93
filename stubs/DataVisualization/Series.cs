// Stand-in for the .NET Framework chart (System.Windows.Forms.DataVisualization), whose Mono copy
// does not run: only the members that this project calls.
using System.Collections;
using System.Collections.Generic;

namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>
    /// A line of points on the axes of one chart area.
    /// </summary>
    public class Series : ChartElement
    {
        public Series(string name)
            : base(name)
        {
            Points = new DataPointCollection(this);
        }

        public string ChartArea { get; set; } = "";
        public AxisType XAxisType { get; set; }
        public AxisType YAxisType { get; set; }
        public DataPointCollection Points { get; }

        internal Axis AxisX => Chart.ChartAreas[ChartArea].GetAxis(true, XAxisType);
        internal Axis AxisY => Chart.ChartAreas[ChartArea].GetAxis(false, YAxisType);

        internal override void Attach(Chart chart)
        {
            base.Attach(chart);
            if (string.IsNullOrEmpty(ChartArea))
            {
                ChartArea = chart.ChartAreas[0].Name;
            }
        }
    }

    /// <summary>
    /// The points of a series; a change repaints the chart unless updates are suspended.
    /// </summary>
    public class DataPointCollection : IEnumerable<DataPoint>
    {
        private readonly List<DataPoint> points = new List<DataPoint>();
        private readonly Series series;
        private int suspended;

        internal DataPointCollection(Series series)
        {
            this.series = series;
        }

        public int Count => points.Count;

        public DataPoint this[int index] => points[index];

        /// <summary>
        /// AddXY returns nothing in this stub, unlike the .NET Framework, where it returns the
        /// index of the added point.
        /// </summary>
        public void AddXY(double xValue, double yValue)
        {
            points.Add(new DataPoint(xValue, yValue));
            Changed();
        }

        public void RemoveAt(int index)
        {
            points.RemoveAt(index);
            Changed();
        }

        public void SuspendUpdates()
        {
            suspended++;
        }

        public void ResumeUpdates()
        {
            suspended--;
            Changed();
        }

        public IEnumerator<DataPoint> GetEnumerator() => points.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private void Changed()
        {
            if (suspended == 0)
            {
                series.Chart?.Invalidate();
            }
        }
    }

    public class DataPoint
    {
        internal DataPoint(double xValue, double yValue)
        {
            XValue = xValue;
            YValues = new[] { yValue };
        }

        /// <summary>
        /// XValue can't be set in this stub, unlike the .NET Framework DataPoint, whose XValue has
        /// a setter.
        /// </summary>
        public double XValue { get; }
        public double[] YValues { get; }
    }
}
