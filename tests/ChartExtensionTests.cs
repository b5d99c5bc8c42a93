/*
 * Runs ChartExtension on a real, shown form and checks its views, wheel bindings, drag zooms,
 * cursor lookups and its recovery from a paint that fails. CreateChart builds the shared fixture:
 * a 316-pixel chart with one area whose four axes are fixed to 0..32, and two series, the second
 * on the secondary axes. It then calls Reset and, by default, shows and paints the form. TestChart
 * calls the protected input handlers directly, so drags and wheels need no real mouse. MoveMouse
 * instead moves the real screen pointer, and that pointer is the position the wheel and lookup
 * tests set before they assert. HoldKeys presses real modifier keys through xdotool, so the
 * modifier test needs a display on which that tool runs.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms.DataVisualization.Charting;
using Xunit;
using Forms = System.Windows.Forms;

/// <summary>
/// Drives ChartExtension as a program does: on a shown form, with data through Points.AddXY and the
/// mouse through the control's own input methods. The plot is 256 pixels square at (30, 30), and
/// every axis spans 0 to 32, so a value v lies at pixel 30 + 8v across and 286 - 8v down.
/// </summary>
public class ChartExtensionTests
{
    /// <summary>
    /// A ChartExtension whose wheel and drags the tests send through its own input methods.
    /// </summary>
    private sealed class TestChart : ChartExtension
    {
        /// <summary>
        /// Sends one wheel event with no button held; 120 is one standard notch, and the sign gives
        /// the direction.
        /// </summary>
        public void Wheel(int delta)
        {
            OnMouseWheel(new Forms.MouseEventArgs(Forms.MouseButtons.None, 0, 0, 0, delta));
        }

        /// <summary>
        /// Sends press, one move, then release at the end point. The stub Chart needs this order: a
        /// move sets the selection only after a press was recorded, and a release acts only if a
        /// move happened.
        /// </summary>
        public void Drag(Point from, Point to)
        {
            OnMouseDown(new Forms.MouseEventArgs(Forms.MouseButtons.Left, 1, from.X, from.Y, 0));
            OnMouseMove(new Forms.MouseEventArgs(Forms.MouseButtons.Left, 0, to.X, to.Y, 0));
            OnMouseUp(new Forms.MouseEventArgs(Forms.MouseButtons.Left, 1, to.X, to.Y, 0));
        }
    }

    private static TestChart CreateChart(bool show = true)
    {
        // 316 pixels less the stub's 30-pixel margin on each side leaves a 256-pixel plot, which
        // is 8 pixels per unit over 0..32. CHART_DEFAULT_WIDTH is set to that same span.
        var chart = new TestChart { Size = new Size(316, 316), CHART_DEFAULT_WIDTH = 32 };
        var area = new ChartArea("Main");
        area.CursorX.IsUserSelectionEnabled = true;
        area.CursorY.IsUserSelectionEnabled = true;
        foreach (Axis axis in new[] { area.AxisX, area.AxisX2, area.AxisY, area.AxisY2 })
        {
            axis.Minimum = 0;
            axis.Maximum = 32;
        }
        chart.ChartAreas.Add(area);
        chart.Series.Add(new Series("Primary"));
        // Puts the second series on X2 and Y2, so tests can tell which axis pair an operation
        // used.
        chart.Series.Add(new Series("Secondary") { XAxisType = AxisType.Secondary, YAxisType = AxisType.Secondary });
        var form = new Forms.Form { ClientSize = chart.Size };
        form.Controls.Add(chart);
        chart.Reset();
        if (show)
        {
            form.Show();
            // Refresh paints at once. NothingChangesBeforeTheFirstPaint shows that an unpainted
            // chart leaves its view unchanged, so a shown chart is painted here first.
            chart.Refresh();
        }
        return chart;
    }

    private static void MoveMouse(Forms.Control chart, double x, double y)
    {
        // Inverts the plot geometry: value (16, 16) lands on pixel (158, 158), the plot centre.
        // The casts truncate, so fractional values move toward the left and top.
        Forms.Cursor.Position = chart.PointToScreen(new Point((int)(30 + 8 * x), (int)(286 - 8 * y)));
    }

    private static void AssertView(Axis axis, double position, double size)
    {
        // Compares to six decimal places because the view arithmetic is in doubles.
        Assert.Equal(position, axis.ScaleView.Position, 6);
        Assert.Equal(size, axis.ScaleView.Size, 6);
    }

    [Fact]
    public void UpdateViewScrollsToTheNewestPointAndRaisesTheMaximum()
    {
        TestChart chart = CreateChart();
        chart.CHART_DEFAULT_WIDTH = 30;
        chart.Reset();
        Axis axisX = chart.ChartAreas[0].AxisX;
        chart.Series[0].Points.AddXY(10, 1);
        chart.UpdateView();
        chart.Series[0].Points.AddXY(40, 1);
        chart.UpdateView();

        // With a default width of 30, the point at X 40 is expected to give a 30-wide view
        // starting at 12.5 and an axis maximum of 41.5, past the newest X.
        AssertView(axisX, 12.5, 30);
        Assert.Equal(41.5, axisX.Maximum, 6);
    }

    [Fact]
    public void TheWheelRunsTheActionBoundToTheHeldModifiers()
    {
        TestChart chart = CreateChart();
        Axis axisY = chart.ChartAreas[0].AxisY;
        MoveMouse(chart, 16, 16);

        // With the zoom key set to None, a plain notch zooms Y about the mouse: size 32 becomes
        // 22, and position 16 - 22 / 2 = 5 keeps value 16 at the centre.
        chart.VerticalZoomKey = Forms.Keys.None;
        chart.Wheel(120);
        AssertView(axisY, 5, 22);
        // Once scroll is also bound to None, the plain notch scrolls instead: the view keeps size
        // 22 and moves from 5 to 10.
        chart.VerticalScrollKey = Forms.Keys.None;
        chart.Wheel(120);
        AssertView(axisY, 10, 22);
        // With vertical scroll off, a backward notch is expected to leave the view at 10, 22.
        chart.VerticalScrollEnabled = false;
        chart.Wheel(-120);
        AssertView(axisY, 10, 22);

        int calls = 0;
        // An action added for no modifiers is expected to run once for the single notch.
        chart.AddMouseWheelEvent(Forms.Keys.None, (sender, e) => calls++);
        chart.Wheel(120);
        Assert.Equal(1, calls);
    }

    [Fact]
    public void ModifierLookupNeedsTheExactSetAndTheHandlerIsAttachedOnce()
    {
        TestChart chart = CreateChart();
        int shiftCalls = 0;
        int defaultCalls = 0;
        Action<object, Forms.MouseEventArgs> shiftAction = (sender, e) => shiftCalls++;
        Action<object, Forms.MouseEventArgs> defaultAction = (sender, e) => defaultCalls++;
        chart.AddMouseWheelEvent(Forms.Keys.Shift, shiftAction);
        chart.AddMouseWheelEvent(Forms.Keys.None, defaultAction);

        // Holding both Shift and Control must not trigger the Shift-only binding; the test expects
        // the no-modifier action to run instead.
        HoldKeys(chart, "keydown", Forms.Keys.Shift | Forms.Keys.Control);
        try
        {
            chart.Wheel(120);
        }
        finally
        {
            // Released in finally, so a failing wheel call leaves no keys held down on the
            // display.
            HoldKeys(chart, "keyup", Forms.Keys.None);
        }
        Assert.Equal(0, shiftCalls);
        Assert.Equal(1, defaultCalls);

        // Removing a key that has no binding is expected not to throw. Removing by action then
        // unbinds both handlers, so the next notch calls neither.
        chart.RemoveMouseWheelEvent(Forms.Keys.Control);
        chart.RemoveMouseWheelEvent(shiftAction);
        chart.RemoveMouseWheelEvent(defaultAction);
        chart.Wheel(120);
        Assert.Equal(1, defaultCalls);
        // Re-adding after removal gives exactly one more call, which shows the handler is attached
        // only once.
        chart.AddMouseWheelEvent(Forms.Keys.None, defaultAction);
        chart.Wheel(120);
        Assert.Equal(2, defaultCalls);
    }

    [Fact]
    public void ResetEmptiesEverySeriesAndSetsEachAreasDefaultView()
    {
        TestChart chart = CreateChart();
        var second = new ChartArea("Second");
        second.AxisX.Minimum = 5;
        chart.ChartAreas.Add(second);
        chart.Series.Add(new Series("Third") { ChartArea = "Second" });
        foreach (Series series in chart.Series)
        {
            series.Points.AddXY(6, 1);
            series.Points.AddXY(7, 2);
        }
        // A zoom with saved state that Reset is expected to drop, returning to the default view.
        chart.ChartAreas[0].AxisX.ScaleView.Zoom(3, 4, DateTimeIntervalType.Auto, true);

        chart.Reset();

        Assert.All(chart.Series, series => Assert.Equal(0, series.Points.Count));
        AssertView(chart.ChartAreas[0].AxisX, 0, 32);
        // The second area is expected to start at its own minimum of 5, with the default width of
        // 32.
        AssertView(second.AxisX, 5, 32);
    }

    [Fact]
    public void AxisIntervalsFollowTheViewSpan()
    {
        TestChart chart = CreateChart();
        ChartArea area = chart.ChartAreas[0];
        // A 0..250 span is expected to give an interval of 50.
        area.AxisX2.Maximum = 250;
        chart.AdjustAxisXInterval(area.AxisX2);
        Assert.Equal(50, area.AxisX2.Interval, 6);

        area.AxisX.ScaleView.Zoom(12, 10, DateTimeIntervalType.Auto, true);
        chart.AdjustAxisXInterval(area.AxisX);
        // A view starting at 12 is expected to give IntervalOffset -12.
        Assert.Equal(-12, area.AxisX.IntervalOffset);

        area.AxisY.ScaleView.Zoom(4, 2, DateTimeIntervalType.Auto, true);
        chart.AdjustAxisYInterval(area.AxisY);
        // A 2-wide Y view is expected to give an interval of 0.5.
        Assert.Equal(0.5, area.AxisY.Interval, 6);

        // Internal calls change nothing while AUTO_INTERVAL is off.
        chart.AUTO_INTERVAL = false;
        area.AxisY.ScaleView.Zoom(4, 1, DateTimeIntervalType.Auto, true);
        chart.AdjustAxisYInterval(area.AxisY, true);
        Assert.Equal(0.5, area.AxisY.Interval, 6);
    }

    [Fact]
    public void GetCursorPointsFindsThePointUnderTheMouse()
    {
        TestChart chart = CreateChart();
        var third = new Series("Third");
        chart.Series.Add(third);
        // Third is on the primary axes and has a single point at (0, 5).
        third.Points.AddXY(0, 5);
        foreach (double x in new double[] { 0, 10, 20 })
        {
            chart.Series[0].Points.AddXY(x, 1);
            chart.Series[1].Points.AddXY(x, 2);
        }

        // X 15 is at pixel 150, the same distance from the points at 10 and 20; the lookup is
        // expected to pick 10.
        MoveMouse(chart, 15, 16);
        Assert.Equal(10, chart.GetCursorPoints()[0].XValue);
        // Indexes come one per listed series: 1 for each three-point series and 0 for Third.
        // Third's returned point is still expected to be null.
        DataPoint[] points = chart.GetCursorPoints(new[] { 0, 1, 2 }, out int[] indexes);
        Assert.Equal(new[] { 1, 1, 0 }, indexes);
        Assert.Equal(10, points[1].XValue);
        Assert.Null(points[2]);

        MoveMouse(chart, 20, 16);
        Assert.Equal(20, chart.GetCursorPoints()[0].XValue);

        // Pixel 400 lies past the 316-pixel control, so no point is expected.
        Forms.Cursor.Position = chart.PointToScreen(new Point(400, 100));
        Assert.Null(chart.GetCursorPoints()[0]);
    }

    [Fact]
    public void CursorLinesGoOnTheSeriesOwnAxes()
    {
        TestChart chart = CreateChart();
        ChartArea area = chart.ChartAreas[0];
        var vertical = new StripLine();
        var horizontal = new StripLine();

        // Series 1 uses the secondary axes, so both lines are expected on X2 and Y2 and none on X
        // or Y.
        chart.DrawCursorLine(chart.Series[1], vertical, horizontal);

        Assert.Contains(vertical, area.AxisX2.StripLines);
        Assert.Contains(horizontal, area.AxisY2.StripLines);
        Assert.Empty(area.AxisX.StripLines);
        Assert.Empty(area.AxisY.StripLines);
    }

    [Fact]
    public void ADragZoomsInAndABackwardDragUndoesOneZoom()
    {
        TestChart chart = CreateChart();
        ChartArea area = chart.ChartAreas[0];

        // These are the pixels of values (4, 20) and (12, 8). X zooms to 4 with size 8, and Y
        // zooms to 8 with size 12, each view starting at its lower end.
        chart.Drag(new Point(30 + 8 * 4, 286 - 8 * 20), new Point(30 + 8 * 12, 286 - 8 * 8));
        AssertView(area.AxisX, 4, 8);
        AssertView(area.AxisY, 8, 12);
        // Pixel 200 to 100 runs from X 21.25 to 8.75 and toward larger Y, a backward drag. It is
        // expected to undo the zoom back to 0..32 and clear the selection to NaN.
        chart.Drag(new Point(200, 200), new Point(100, 100));
        AssertView(area.AxisX, 0, 32);
        AssertView(area.AxisY, 0, 32);
        Assert.True(double.IsNaN(area.CursorX.SelectionStart));

        // With the extension off, a backward drag zooms in as usual.
        TestChart plain = CreateChart();
        plain.SelectionRangeExtentionEnabled = false;
        // The reversed drag gives the same rectangle, because the stub zooms from the smaller of
        // the selection's start and end.
        plain.Drag(new Point(30 + 8 * 12, 286 - 8 * 8), new Point(30 + 8 * 4, 286 - 8 * 20));
        AssertView(plain.ChartAreas[0].AxisX, 4, 8);
        AssertView(plain.ChartAreas[0].AxisY, 8, 12);
    }

    [Fact]
    public void TheTargetSeriesTurnsTheSelectionToItsAxes()
    {
        TestChart chart = CreateChart();
        ChartArea area = chart.ChartAreas[0];

        // Targeting series 1 is expected to switch both cursors to the secondary axes, so the drag
        // then zooms X2 rather than X.
        chart.SetTargetSeriesByNumber(1);
        Assert.Equal(AxisType.Secondary, area.CursorX.AxisType);
        Assert.Equal(AxisType.Secondary, area.CursorY.AxisType);
        chart.Drag(new Point(30 + 8 * 4, 286 - 8 * 20), new Point(30 + 8 * 12, 286 - 8 * 8));
        AssertView(area.AxisX2, 4, 8);
        // This backward drag is expected to leave X2 unzoomed with a NaN size, Y2 at 0..32, and
        // primary X untouched.
        chart.Drag(new Point(200, 200), new Point(100, 100));
        Assert.True(double.IsNaN(area.AxisX2.ScaleView.Size));
        AssertView(area.AxisY2, 0, 32);
        AssertView(area.AxisX, 0, 32);

        // Clearing the target keeps the cursors on the secondary axes. A series from another chart
        // is rejected with ArgumentException.
        chart.TargetSeries = null;
        Assert.Null(chart.TargetSeries);
        Assert.Equal(AxisType.Secondary, area.CursorX.AxisType);
        Assert.Throws<ArgumentException>(() => chart.TargetSeries = CreateChart(false).Series[0]);
    }

    [Fact]
    public void APaintThatOverflowsRestoresTheLastViewThatPainted()
    {
        TestChart chart = CreateChart();
        ChartArea area = chart.ChartAreas[0];
        chart.Series[0].Points.AddXY(10, 10);
        chart.Series[0].Points.AddXY(20, 20);
        // Y at 4..20 is the view that paints and should be restored later.
        area.AxisY.ScaleView.Zoom(4, 16, DateTimeIntervalType.Auto, true);
        chart.Refresh();

        // A 1e-12-wide X view puts X 10 near 30 + 10 / 1e-12 * 256 pixels, far beyond Int32, so
        // Convert.ToInt32 in ToPixels throws during the paint.
        area.AxisX.ScaleView.Zoom(0, 1e-12, DateTimeIntervalType.Auto, true);
        area.AxisY.ScaleView.Zoom(9, 1, DateTimeIntervalType.Auto, true);
        chart.Refresh();

        // Both axes are expected back at the last view that painted: X at 0..32 and Y at 4..16.
        AssertView(area.AxisX, 0, 32);
        AssertView(area.AxisY, 4, 16);

        // Before any paint there is no view that painted, so the unzoomed view is restored.
        TestChart unpainted = CreateChart(false);
        unpainted.Series[0].Points.AddXY(10, 10);
        unpainted.ChartAreas[0].AxisX.ScaleView.Zoom(0, 1e-12, DateTimeIntervalType.Auto, true);
        // Showing the form lets Refresh paint, and that paint hits the same overflow.
        unpainted.FindForm().Show();
        unpainted.Refresh();
        Assert.True(double.IsNaN(unpainted.ChartAreas[0].AxisX.ScaleView.Size));
    }

    [Fact]
    public void NothingChangesBeforeTheFirstPaint()
    {
        TestChart chart = CreateChart(false);
        Axis axisX = chart.ChartAreas[0].AxisX;
        chart.Series[0].Points.AddXY(10, 1);
        chart.Series[0].Points.AddXY(40, 1);
        // The chart was never shown, so the view, the maximum and the cursor lookup are all
        // expected to stay as created.
        chart.UpdateView();

        AssertView(axisX, 0, 32);
        Assert.Equal(32, axisX.Maximum);
        Assert.Null(chart.GetCursorPoints()[0]);
    }

    [Fact]
    public void AutoScrollLeavesAViewTheUserMovedOrTurnedOff()
    {
        TestChart chart = CreateChart();
        Axis axisX = chart.ChartAreas[0].AxisX;
        chart.Series[0].Points.AddXY(10, 1);
        chart.UpdateView();
        // Scrolling by hand to 12 is expected to stop the view from following the new point at 60.
        axisX.ScaleView.Scroll(12);
        chart.Series[0].Points.AddXY(60, 1);
        chart.UpdateView();
        AssertView(axisX, 12, 32);

        chart.Series[0].Points.AddXY(70, 1);
        // The view scrolled to 50, with auto scroll then turned off, is expected to stay at 50
        // after the point at 90.
        axisX.ScaleView.Scroll(50);
        chart.UpdateView();
        chart.AutoScrollEnabled = false;
        chart.Series[0].Points.AddXY(90, 1);
        chart.UpdateView();
        AssertView(axisX, 50, 32);
    }

    [Fact]
    public void TheAxisMaximumIsNeverBelowTheDefaultWidth()
    {
        TestChart chart = CreateChart();
        Axis axisX = chart.ChartAreas[0].AxisX;
        // A set maximum of 5, or a last point at 20, is expected to be raised to the default width
        // of 32.
        axisX.Maximum = 5;
        chart.SetChartAxisXMaximum(chart.Series[0]);
        Assert.Equal(32, axisX.Maximum);

        chart.Series[0].Points.AddXY(20, 1);
        chart.SetChartAxisXMaximum(chart.Series[0]);
        Assert.Equal(32, axisX.Maximum);
    }

    [Fact]
    public void WheelZoomsKeepTheirBoundsAndTheValueUnderTheMouse()
    {
        TestChart chart = CreateChart();
        Axis axisX = chart.ChartAreas[0].AxisX2;
        Axis axisY = chart.ChartAreas[0].AxisY;
        MoveMouse(chart, 16, 8);
        var forward = new Forms.MouseEventArgs(Forms.MouseButtons.None, 0, 0, 0, 120);

        // Zooms X2 about mouse X 16: size 32 becomes 22, and position 16 - 11 = 5.
        chart.ZoomXByMouseWheel(forward, axisX);
        AssertView(axisX, 5, 22);
        // A huge forward delta is expected to stop at size 1, and a huge backward one at the full
        // 0..32 range.
        chart.ZoomXByMouseWheel(new Forms.MouseEventArgs(Forms.MouseButtons.None, 0, 0, 0, 12000), axisX);
        Assert.Equal(1, axisX.ScaleView.Size);
        chart.ZoomXByMouseWheel(new Forms.MouseEventArgs(Forms.MouseButtons.None, 0, 0, 0, -12000), axisX);
        AssertView(axisX, 0, 32);

        chart.ZoomYByMouseWheel(forward, axisY);
        // The value under the mouse's pixel is expected to stay 8 after the Y zoom.
        Assert.Equal(8, axisY.PixelPositionToValue(286 - 8 * 8), 6);

        axisY.ScaleView.Zoom(10, 0.05, DateTimeIntervalType.Auto, true);
        // In a 0.05-wide view, one forward notch is expected to move the position by 1, from 10 to
        // 11.
        chart.ScrollYByMouseWheel(forward, axisY);
        Assert.Equal(11, axisY.ScaleView.Position, 6);
    }

    /// <summary>
    /// Presses or releases Shift and Control on the display, and waits for the form to see it.
    /// </summary>
    private static void HoldKeys(Forms.Control chart, string action, Forms.Keys expected)
    {
        // Activates the form first so it receives the keys; xdotool then presses or releases both
        // keys on the display.
        chart.FindForm().Activate();
        Process.Start("xdotool", action + " shift ctrl").WaitForExit();
        var clock = Stopwatch.StartNew();
        // Pumps messages until ModifierKeys shows the expected set or 5 seconds pass; the assert
        // then fails the test on a timeout.
        while (Forms.Control.ModifierKeys != expected && clock.ElapsedMilliseconds < 5000)
        {
            Forms.Application.DoEvents();
        }
        Assert.Equal(expected, Forms.Control.ModifierKeys);
    }
}
