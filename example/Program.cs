/*
 * Draws a sine wave that gains one point every 100 ms on a form-filling ChartExtension, with a
 * fixed 0..100 Y axis and drag selection enabled on both axes. Moving the mouse puts the X and Y
 * of the point under the pointer into the form's title.
 */
using System;
using System.Drawing;
using System.Windows.Forms.DataVisualization.Charting;
using Forms = System.Windows.Forms;

/// <summary>
/// A live chart on a form: a point a tick, and the point under the mouse in the title.
/// </summary>
internal static class Program
{
    [STAThread]
    private static void Main()
    {
        var chartArea = new ChartArea("Live");
        chartArea.CursorX.IsUserSelectionEnabled = true;
        chartArea.CursorY.IsUserSelectionEnabled = true;
        chartArea.AxisY.Minimum = 0;
        chartArea.AxisY.Maximum = 100;

        var chart = new ChartExtension { Dock = Forms.DockStyle.Fill };
        chart.ChartAreas.Add(chartArea);
        chart.Series.Add(new Series("Signal"));

        var form = new Forms.Form { Text = "ChartExtension", ClientSize = new Size(800, 450) };
        form.Controls.Add(chart);
        // Reset runs only after the area and series are added and the chart is on the form.
        chart.Reset();

        double x = 0;
        var timer = new Forms.Timer { Interval = 100 };
        timer.Tick += delegate (object sender, EventArgs e)
        {
            // Y = 50 + 40 sin(x / 5) stays within 10..90, inside the fixed 0..100 Y range; x = 0
            // gives 50.
            chart.Series[0].Points.AddXY(x, 50 + 40 * Math.Sin(x / 5));
            x++;
            chart.UpdateView();
        };
        chart.MouseMove += delegate (object sender, Forms.MouseEventArgs e)
        {
            DataPoint point = chart.GetCursorPoints()[0];
            // The first entry can be null, for example when the pointer is not over a point, and
            // the title then keeps its last text.
            if (point != null)
            {
                form.Text = $"X {point.XValue}, Y {point.YValues[0]:0.00}";
            }
        };
        timer.Start();
        Forms.Application.Run(form);
    }
}
