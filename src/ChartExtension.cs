/*
 * Extends the WinForms Chart with wheel-driven zoom and scroll, lookup of the data point nearest
 * the mouse, auto-scroll for growing series, automatic axis interval tuning and a drag gesture
 * that zooms out. One MouseWheel handler sends each wheel event to the action registered for the
 * exact modifier keys held. The Enabled and Key properties add or remove the four zoom and scroll
 * actions in that table, InitLayout registers the defaults, and TargetSeries picks the axes they
 * act on. Callers that add points then call UpdateView, which auto-scrolls, raises the X maximum
 * and retunes the X interval, but does nothing until the first paint has set IsChartDrawn. The
 * shared _zoom_saveFlag decides whether a wheel zoom saves the current view to the zoom history
 * that later ZoomReset calls step back through, and OnPaint records the first area's view after
 * each good paint so an OverflowException can roll back to it.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Drawing;
using System.Windows.Forms.DataVisualization.Charting;
using System.Collections.Generic;
using Forms = System.Windows.Forms;

/// <summary>
/// WindowsフォームのChart機能を拡張
/// 
/// ・マウスの座標の真下のデータポイントを取得
/// ・マウスホイールでX軸を拡大縮小・Y軸放縮
/// </summary>
public class ChartExtension : Chart
{
    #region プロパティ
    /// <summary>
    /// Default Ctrl+Shift. The field alone registers nothing: InitLayout assigns it through the
    /// setter, and the setter registers it only while HorizontalZoomEnabled is true, which it is
    /// not by default.
    /// </summary>
    private Forms.Keys horizontalZoomKey = Forms.Keys.Control | Forms.Keys.Shift;
    [CategoryAttribute("Extension"),
    DescriptionAttribute("マウスホイールによる垂直方向のズームをする際に一緒に押下するKeys.")]
    public Forms.Keys HorizontalZoomKey
    {
        // While the feature is on, the action is removed from every key and added again under
        // value. While it is off, only the stored key changes, and it takes effect once the
        // feature is enabled. If another action already uses the same key combination, this one
        // replaces it.
        set
        {
            if (HorizontalZoomEnabled)
            {
                RemoveMouseWheelEvent(ZoomXByMouseWheelEvent);
                AddMouseWheelEvent(value, ZoomXByMouseWheelEvent);
            }
            horizontalZoomKey = value;
        }
        get { return horizontalZoomKey; }
    }
    /// <summary>
    /// Starts false, so with the default keys Ctrl+Shift+wheel matches no entry and runs the
    /// no-modifier action, which is vertical scroll.
    /// </summary>
    private bool horizontalZoomEnabled = false;
    [CategoryAttribute("Extension"),
    DescriptionAttribute("マウスホイールによる垂直方向のズーム有効化/無効化")]
    public bool HorizontalZoomEnabled
    {
        // Enabling twice only stores the same action under the key again. Disabling removes the
        // action under every key and unsubscribes the wheel handler once no action is left.
        set
        {
            if (value)
            {
                AddMouseWheelEvent(HorizontalZoomKey, ZoomXByMouseWheelEvent);
            }
            else
            {
                RemoveMouseWheelEvent(ZoomXByMouseWheelEvent);
            }
            horizontalZoomEnabled = value;
        }
        get { return horizontalZoomEnabled; }
    }

    /// <summary>
    /// Default Ctrl. InitLayout registers it because VerticalZoomEnabled starts true.
    /// </summary>
    private Forms.Keys verticalZoomKey = Forms.Keys.Control;
    [CategoryAttribute("Extension"),
    DescriptionAttribute("マウスホイールによる垂直方向のズームをする際に一緒に押下するKeys.")]
    public Forms.Keys VerticalZoomKey
    {
        set
        {
            if (VerticalZoomEnabled)
            {
                RemoveMouseWheelEvent(ZoomYByMouseWheelEvent);
                AddMouseWheelEvent(value, ZoomYByMouseWheelEvent);
            }
            verticalZoomKey = value;
        }
        get { return verticalZoomKey; }
    }
    private bool verticalZoomEnabled = true;
    [CategoryAttribute("Extension"),
    DescriptionAttribute("マウスホイールによる垂直方向のズーム有効化/無効化")]
    public bool VerticalZoomEnabled
    {
        set
        {
            if (value)
            {
                AddMouseWheelEvent(VerticalZoomKey, ZoomYByMouseWheelEvent);
            }
            else
            {
                RemoveMouseWheelEvent(ZoomYByMouseWheelEvent);
            }
            verticalZoomEnabled = value;
        }
        get { return verticalZoomEnabled; }
    }

    /// <summary>
    /// Default Shift, registered by InitLayout because HorizontalScrollEnabled starts true.
    /// </summary>
    private Forms.Keys horizontalScrollKey = Forms.Keys.Shift;
    [CategoryAttribute("Extension"),
    DescriptionAttribute("マウスホイールによる水平方向のスクロールをする際に一緒に押下するKeys.")]
    public Forms.Keys HorizontalScrollKey
    {
        set
        {
            if (HorizontalScrollEnabled)
            {
                RemoveMouseWheelEvent(ScrollXByMouseWheelEvent);
                AddMouseWheelEvent(value, ScrollXByMouseWheelEvent);
            }
            horizontalScrollKey = value;
        }
        get { return horizontalScrollKey; }
    }
    private bool horizontalScrollEnabled = true;
    [CategoryAttribute("Extension"),
    DescriptionAttribute("マウスホイールによる水平方向のスクロール有効化/無効化")]
    public bool HorizontalScrollEnabled
    {
        set
        {
            if (value)
            {
                AddMouseWheelEvent(HorizontalScrollKey, ScrollXByMouseWheelEvent);
            }
            else
            {
                RemoveMouseWheelEvent(ScrollXByMouseWheelEvent);
            }
            horizontalScrollEnabled = value;
        }
        get { return horizontalScrollEnabled; }
    }

    /// <summary>
    /// Keys.None is stored as the default action, not as a dictionary entry. Vertical scroll
    /// therefore also runs for any held combination that has no entry of its own, such as Alt.
    /// </summary>
    private Forms.Keys verticalScrollKey = Forms.Keys.None;
    [CategoryAttribute("Extension"),
    DescriptionAttribute("マウスホイールによる垂直方向のスクロールをする際に一緒に押下するKeys.")]
    public Forms.Keys VerticalScrollKey
    {
        set
        {
            if (VerticalScrollEnabled)
            {
                RemoveMouseWheelEvent(ScrollYByMouseWheelEvent);
                AddMouseWheelEvent(value, ScrollYByMouseWheelEvent);
            }
            verticalScrollKey = value;
        }
        get { return verticalScrollKey; }
    }
    private bool verticalScrollEnabled = true;
    [CategoryAttribute("Extension"),
    DescriptionAttribute("マウスホイールによる垂直方向のスクロール有効化/無効化")]
    public bool VerticalScrollEnabled
    {
        set
        {
            if (value)
            {
                AddMouseWheelEvent(VerticalScrollKey, ScrollYByMouseWheelEvent);
            }
            else
            {
                RemoveMouseWheelEvent(ScrollYByMouseWheelEvent);
            }
            verticalScrollEnabled = value;
        }
        get { return verticalScrollEnabled; }
    }

    /// <summary>
    /// Set true by the first OnPaint and never set back to false. UpdateView and GetCursorPoints do
    /// nothing before that.
    /// </summary>
    private bool IsChartDrawn
    {
        get;
        set;
    }

    private Series targetSeries;
    /// <summary>
    /// Raised by the TargetSeries setter. AddSelectionRangeEvent hooks it so the selection cursors
    /// follow the target series' axes.
    /// </summary>
    private EventHandler<Series> targetSeriesChanged;
    /// <summary>
    /// live画面の場合,自動スクロール以外のマウスホイールによるズームやマウスの座標によるデータポイントの特定に使用
    /// </summary>
    [Browsable(false)]
    public Series TargetSeries
    {
        set
        {
            // A series from another chart throws before targetSeriesChanged fires. Null is
            // accepted and is still passed to the event, whose selection handler ignores it.
            if (Series.Contains(value))
            {
                targetSeries = value;
            }
            else if (value == null)
            {
                targetSeries = null;
            }
            else
            {
                throw new ArgumentException($"this chart does not have the series ={value}");
            }
            targetSeriesChanged?.Invoke(this, value);
        }
        get { return targetSeries; }
    }
    /// <summary>
    /// seriesの添字からTargetSeriesを設定する. Watch_ChartデザイナーではTargetSeriesは編集できないが、文字列で参照すことはできないので
    /// 添字から参照する
    /// </summary>
    /// <param name="num"></param>
    public void SetTargetSeriesByNumber(int num)
    {
        // Series[num] throws for an index outside the collection. The setter then checks
        // membership again.
        TargetSeries = Series[num];
    }
    /// <summary>
    /// 自動スクロールをするおうのTargetSeries. live画面以外では使用する必要はない. 基本的にはTargetSeriesと同じにしておけばいい
    /// </summary>
    [Browsable(false)]
    public Series AutoScrollTagetSeries
    {
        // Kept apart from TargetSeries, so UpdateView can follow one series while the wheel
        // actions and cursor lookup use another. InitLayout sets both to Series[0].
        set; get;
    }
    private ChartArea GetChartArea(Series series)
    {
        // Looks the area up by the series' ChartArea name, so that name must match an area of this
        // chart.
        return ChartAreas[series.ChartArea];
    }
    private Axis GetAxisX(Series series)
    {
        // With no series, the first chart area's primary X axis is used. This keeps the X-axis
        // wheel actions working when TargetSeries is null.
        if (series == null)
        {
            return ChartAreas[0].AxisX;
        }
        else if (series.XAxisType == AxisType.Primary)
        {
            return GetChartArea(series).AxisX;
        }
        else
        {
            return GetChartArea(series).AxisX2;
        }
    }
    private Axis GetAxisY(Series series)
    {
        // A secondary Y axis type maps to AxisY2 of the series' own chart area.
        if (series.YAxisType == AxisType.Primary)
        {
            return GetChartArea(series).AxisY;
        }
        else
        {
            return GetChartArea(series).AxisY2;
        }
    }

    [CategoryAttribute("Extension"),
    DescriptionAttribute("自動的に軸のintervalやoffsetを調整するかどうか")]
    public bool AUTO_INTERVAL
    {
        // Only calls made with inner true check this flag: wheel, reset, view-change and selection
        // handlers. Direct calls with inner false always adjust.
        get; set;
    } = true;
    /// <summary>
    /// オートスクロール時に折れ線の右端とグラフの右端のスペースのマージンの割合
    /// </summary>
    [CategoryAttribute("Extension"),
    DescriptionAttribute("オートスクロール時に折れ線の右端とグラフの右端のスペースのマージンの割合")]
    public double AUTO_SCROLL_RATE
    {
        // Fraction of the view width kept free to the right of the newest point. In a 30-wide
        // view, 0.05 is 1.5.
        get; set;
    } = 0.05;
    /// <summary>
    /// 初期化時やリセット時のX軸の幅. ポイントが存在しない時のXの最大値にもなる
    /// </summary>
    [CategoryAttribute("Extension"),
    DescriptionAttribute("初期化時やリセット時のX軸の幅")]
    public double CHART_DEFAULT_WIDTH
    {
        get; set;
    } = 30;
    /// <summary>
    /// 自動スクロールのON/OFF.　ヒストリカル画面ではFalseにしてLive画面ではTrueにする.
    /// </summary>
    [CategoryAttribute("Extension"),
    DescriptionAttribute("X軸の自動スクロール機能ON/OFF")]
    public bool AutoScrollEnabled
    {
        // Only AutoScroll checks this flag. SetChartAxisXMaximum in UpdateView still runs when it
        // is false.
        get; set;
    } = true;
    /// <summary>
    /// trueの場合、SelectionRangeの機能拡張が起動する.左上にマウスをひっぱるとズームアウト及び
    /// </summary>
    [CategoryAttribute("Extension"),
    DescriptionAttribute("選択範囲を拡大する機能で左上にドラッグすると拡大する代わりに縮小する機能とTargetSeriresによってズームする軸を変更する機能に変更. ChartArea.CursorX.IsUserSelectionEnabledとChartArea.cursorY.同略がtrueでないと有効ではありません")]
    public bool SelectionRangeExtentionEnabled
    {
        // Read by both selection handlers and by the target-series handler. When it is off, a
        // selection zooms in the normal way.
        get; set;
    } = true;
    #endregion

    #region フィールド
    /// <summary>
    /// Newest X seen by the previous AutoScroll call, for whichever series it was given. Starts at
    /// 0.
    /// </summary>
    private double _lastPointX = 0;
    /// <summary>
    /// Keeps the anonymous AxisViewChanged handler from being subscribed more than once, since it
    /// cannot be unsubscribed.
    /// </summary>
    private bool _isAutoSettingIntervalAdded = false;
    /// <summary>
    /// True while the selection handlers and the target-series handler are subscribed.
    /// </summary>
    private bool _isSelectionRangeEventAdded = false;
    #endregion

    #region コンストラクタ、イベントハンドラ
    public ChartExtension()
      : base()
    {
        InitializeComponent();
    }

    protected override void InitLayout()
    {
        base.InitLayout();
        // Needs at least one series and one chart area, since Series[0] and ChartAreas[0] are read
        // here.
        TargetSeries = Series[0];
        AutoScrollTagetSeries = Series[0];

        // Field initializers bypass the setters, so each key is assigned to itself. That registers
        // the wheel action of every feature whose Enabled flag is already true.
        HorizontalZoomKey = horizontalZoomKey;
        VerticalZoomKey = verticalZoomKey;
        HorizontalScrollKey = horizontalScrollKey;
        VerticalScrollKey = verticalScrollKey;

        // Subscribes the interval retuning once.
        AddAutoSettingIntervalEvent();
        // TargetSeries was set above before this hook existed, so the selection cursors keep their
        // axis types until TargetSeries is set again.
        AddSelectionRangeEvent(0);
    }
    #endregion

    #region メソッド
    /// <summary>
    /// ライブ画面の場合データを追加したり、Y軸の最大値や移相を変更した時に一度更新したいので
    /// </summary>
    public void UpdateView()
    {
        if (!IsChartDrawn)
        {
            return;
        }

        // Arms _zoom_saveFlag only when no bit of either zoom key is held, and the next wheel zoom
        // then saves the view and clears the flag. With the default keys the mask is Ctrl|Shift,
        // so holding Shift alone also leaves the flag unchanged.
        var key = HorizontalZoomKey | VerticalZoomKey;
        if ((Forms.Control.ModifierKeys & key) == 0)
        {
            _zoom_saveFlag = true;
        }
        // AutoScroll moves the view first, then the X maximum is raised past the newest point,
        // then the interval is retuned for the final view. AutoScrollTagetSeries must be set,
        // because SetChartAxisXMaximum reads its points.
        AutoScroll(AutoScrollTagetSeries);
        SetChartAxisXMaximum(AutoScrollTagetSeries);
        // The parameterless overload retunes the X axis of Series[0], not that of
        // AutoScrollTagetSeries.
        AdjustAxisXInterval();
    }

    /// <summary>
    /// グラフを初期化する.
    /// </summary>
    public void Reset()
    {
        Clear();

        #region 拡大していた場合DEFAULTに戻す

        for (int j = 0; j < ChartAreas.Count(); j++)
        {
            Axis AxisX = ChartAreas[j].AxisX;
            Axis AxisX2 = ChartAreas[j].AxisX2;
            Axis AxisY = ChartAreas[j].AxisY;
            Axis AxisY2 = ChartAreas[j].AxisY2;

            // ZoomReset(0) discards every saved zoom step, and Position NaN drops any scroll
            // offset before the X view is zoomed again.
            AxisX.ScaleView.ZoomReset(0);
            AxisX2.ScaleView.ZoomReset(0);
            AxisX.ScaleView.Position = Double.NaN;

            // Zooms X to CHART_DEFAULT_WIDTH from the view minimum with saveState true, so the
            // fully unzoomed view becomes the history entry that a later ZoomReset(1) returns to.
            AxisX.ScaleView.Zoom(AxisX.ScaleView.ViewMinimum, CHART_DEFAULT_WIDTH, DateTimeIntervalType.Auto,
                true);

            AxisY.ScaleView.ZoomReset(0);
            AxisY.ScaleView.ZoomReset(0);
            AxisY2.ScaleView.ZoomReset(0);
            AxisY2.ScaleView.ZoomReset(0);

            // With inner true these are skipped while AUTO_INTERVAL is false. Only the primary X
            // axis is zoomed again and retuned; AxisX2 is just reset.
            AdjustAxisXInterval(ChartAreas[j].AxisX, true);
            AdjustAxisYInterval(ChartAreas[j].AxisY, true);
            AdjustAxisYInterval(ChartAreas[j].AxisY2, true);
        }
        #endregion
    }

    /// <summary>
    /// シリーズのポイントを削除
    /// </summary>
    public void Clear()
    {
        for (int i = 0; i < Series.Count(); i++)
        {
            DataPointCollection points = Series[i].Points;
            // SuspendUpdates and ResumeUpdates batch the removals into one refresh. Removing from
            // the end means the remaining points never shift.
            points.SuspendUpdates();
            while (points.Count > 0)
            {
                points.RemoveAt(points.Count - 1);
            }
            points.ResumeUpdates();
        }
    }

    /// <summary>
    /// 引数で指定されたシリーズの最新のポイントが見れる位置にスクロールする
    /// </summary>
    /// <param name="series"></param>
    public void AutoScroll(Series series)
    {
        if (!AutoScrollEnabled)
        {
            return;
        }
        Axis AxisX = GetAxisX(series);
        double viewSize = AxisX.ScaleView.Size;
        DataPointCollection points = series.Points;
        // Auto-scroll needs an explicit view size, so an unzoomed axis (Size NaN) is never
        // scrolled. An empty series leaves _lastPointX unchanged.
        if ((!Double.IsNaN(viewSize)) && points.Count > 0)
        {
            double lastX = points.Last().XValue;
            double viewMax = AxisX.ScaleView.ViewMaximum;
            double viewMin = AxisX.ScaleView.ViewMinimum;
            // Scrolls only if the previous newest X was strictly inside the view and the new point
            // has passed into the last AUTO_SCROLL_RATE of the width. Example: view 0 to 30, rate
            // 0.05, previous point 29, new point 35. The threshold is 28.5, and the position
            // becomes max(0 + 1.5, 35 - 28.5 + 1) = 7.5.
            if (viewMin < _lastPointX && _lastPointX < viewMax && viewMin + viewSize * (1 - AUTO_SCROLL_RATE) < lastX)
            {
                AxisX.ScaleView.Position = Math.Max(AxisX.ScaleView.Position + viewSize * AUTO_SCROLL_RATE,
                  lastX - viewSize * (1 - AUTO_SCROLL_RATE) + 1);
            }

            // Updated even when no scroll happens, so the next call compares against this point.
            _lastPointX = lastX;
        }
    }

    public void AutoScroll(int seriesNo = 0)
    {
        AutoScroll(Series[seriesNo]);
    }

    /// <summary>
    /// ポイントが存在しない時は最大値を０に、存在する時は最大値を０より小さくしないようにXの最大値を変更する
    /// </summary>
    /// <param name="series"></param>
    public void SetChartAxisXMaximum(Series series)
    {
        // The series must not be null, since its points and axis are read directly.
        Axis AxisX = GetAxisX(series);
        //Autoの時
        if (series.Points.Count > 0)
        {
            var maxXValue = series.Points.Last().XValue;
            var viewSize = AxisX.ScaleView.Size;
            // When the axis is unzoomed, the margin is taken from the newest X itself.
            viewSize = Double.IsNaN(viewSize) ? maxXValue : viewSize;
            // The maximum is the newest X plus the margin, but never below CHART_DEFAULT_WIDTH.
            // Newest X 100 unzoomed gives 100 + 100 × 0.05 = 105. Newest X 10 in a 30-wide view
            // gives 11.5, which is raised to 30.
            AxisX.Maximum = ((maxXValue + viewSize * AUTO_SCROLL_RATE) < CHART_DEFAULT_WIDTH) ? CHART_DEFAULT_WIDTH : maxXValue + viewSize * AUTO_SCROLL_RATE;
        }
        else
        {
            AxisX.Maximum = CHART_DEFAULT_WIDTH;
        }

    }
    public void SetChartAxisXMaximum(int seriesNo = 0)
    {
        SetChartAxisXMaximum(Series[seriesNo]);
    }
    /// <summary>
    /// X軸のpositionと比較してintervalとintervalOffsetを調整する
    /// </summary>
    /// <param name="axisX"></param>
    public void AdjustAxisXInterval(Axis axisX, bool inner = false)
    {
        // The non-short-circuit & still acts as a logical and. Only calls with inner true are
        // skipped, and only while AUTO_INTERVAL is false.
        if (!(AUTO_INTERVAL) & inner)
        {
            return;
        }

        double ViewSize = axisX.ScaleView.Size;
        if (Double.IsNaN(ViewSize))
        {
            // Only an unzoomed axis gets a computed interval, taken from the leading digit of its
            // visible span.
            ViewSize = axisX.ScaleView.ViewMaximum - axisX.ScaleView.ViewMinimum;

            // The int cast truncates toward zero. Span 30 gives digit 1, order 10, pic 3, so the
            // interval is 0.5 × 10 = 5. Span 120 gives order 100 and pic 1.2, so 20. Span 600
            // gives pic 6, so 200.
            int digit = (int)Math.Log10(ViewSize);
            double order = Math.Pow(10, digit);
            double pic = Math.Round(ViewSize / order, 2);
            double interval;
            if (pic < 1.5)
            {
                interval = 0.2;
            }
            else if (pic < 3.5)
            {
                interval = 0.5;
            }
            else if (pic < 5)
            {
                interval = 1;
            }
            else
            {
                interval = 2;
            }
            interval *= order;
            axisX.Interval = interval;

        }
        else
        {
            axisX.Interval = Double.NaN;
        }
        // The offset is the negated view position, so it is NaN when the view has no position.
        axisX.IntervalOffset = -axisX.ScaleView.Position;
    }
    public void AdjustAxisXInterval(Series series, bool inner = false)
    {
        AdjustAxisXInterval(GetAxisX(series), inner);
    }
    public void AdjustAxisXInterval(int seriesNo = 0, bool inner = false)
    {
        AdjustAxisXInterval(Series[seriesNo], inner);
    }

    /// <summary>
    /// Y軸のpositionと比較してintervalとintervalOffsetを調整する
    /// </summary>
    /// <param name="axisY"></param>
    public void AdjustAxisYInterval(Axis axisY, bool inner = false)
    {
        if (!(AUTO_INTERVAL) & inner)
        {
            return;
        }

        // Fills a NaN Position or Size with explicit values first, so after this an unzoomed Y
        // axis has a stored view.
        ForbidAxisScaleViewSizeIsNaN(axisY);
        var position = axisY.ScaleView.ViewMinimum;

        // The offset is Minimum minus the view start. Minimum 0 and view start 2.5 give -2.5.
        axisY.IntervalOffset = -position + axisY.Minimum;

        var ViewSize = axisY.ScaleView.ViewMaximum - axisY.ScaleView.ViewMinimum;
        // Spans below 3.5 get a computed step. Span 2 gives order 1 and pic 2, so 0.5. Span 0.5
        // has its log truncated to 0, giving pic 0.5, so 0.2. Wider spans get 0.
        if (ViewSize < 3.5)
        {

            int digit = (int)Math.Log10(ViewSize);
            double order = Math.Pow(10, digit);
            double pic = Math.Round(ViewSize / order, 2);
            double interval;
            if (pic < 1.5)
            {
                interval = 0.2;
            }
            else if (pic < 3.5)
            {
                interval = 0.5;
            }
            else if (pic < 5)
            {
                interval = 1;
            }
            else
            {
                interval = 2;
            }
            interval *= order;
            axisY.Interval = interval;
        }
        else
        {
            axisY.Interval = 0;
        }
    }

    /// <summary>
    /// AxisViewChangedイベントの発火と同時にAdjustAxisX,Yintervalを呼び出す.
    /// </summary>
    public void AddAutoSettingIntervalEvent()
    {
        if (!_isAutoSettingIntervalAdded)
        {
            // The handler is anonymous, so it is subscribed once and never removed. Any axis other
            // than the area's X or X2 is treated as a Y axis.
            AxisViewChanged += delegate (Object sender, ViewEventArgs e)
            {
                if (e.ChartArea.AxisX == e.Axis || e.ChartArea.AxisX2 == e.Axis)
                {
                    AdjustAxisXInterval(e.Axis, true);
                }
                else
                {
                    AdjustAxisYInterval(e.Axis, true);
                }
            };
            _isAutoSettingIntervalAdded = true;
        }
    }

    /// <summary>
    /// ScaleViewのPositionがNaNかどうかを調べて、NaNの場合、Minimumと同じ値を割り当てる
    /// Sizeが\NaNならMaximum - Minimumを割り当てる
    /// </summary>
    /// <param name="axis"></param>
    public void ForbidAxisScaleViewSizeIsNaN(Axis axis)
    {
        // After this call Position and Size are both numbers, covering Minimum to Maximum when
        // they were unset.
        if (Double.IsNaN(axis.ScaleView.Position))
        {
            axis.ScaleView.Position = axis.Minimum;
        }

        if (Double.IsNaN(axis.ScaleView.Size))
        {
            axis.ScaleView.Size = axis.Maximum - axis.Minimum;
        }
    }

    /// <summary>
    /// 二分探索
    /// </summary>
    private int BinarySearch(DataPointCollection points, double targetX)
    {
        // Searches the half-open index range [0, Count).
        int rightIndex = points.Count;
        int leftIndex = 0;

        return InnerBinarySearch(points, targetX, leftIndex, rightIndex);
    }
    private int InnerBinarySearch(DataPointCollection points, double targetX, int leftIndex, int rightIndex)
    {
        // The search narrows to the last index whose X is at or below targetX, or index 0. The points
        // must be sorted by X. For X values 0, 10 and 20 with target 15, the result is 1. With an
        // empty collection the result is 0, so callers check Count first.
        if (rightIndex - leftIndex <= 1)
        {
            return leftIndex;
        }

        int middle = (leftIndex + rightIndex) / 2;
        double middleX = points[middle].XValue;
        // Equal values go right, so a target equal to a point's X returns that point.
        if (targetX < middleX)
        {
            rightIndex = middle;
            return InnerBinarySearch(points, targetX, leftIndex, rightIndex);
        }
        else
        {
            leftIndex = middle;
            return InnerBinarySearch(points, targetX, leftIndex, rightIndex);
        }
    }

    /// <summary>
    /// マウスカーソル真下、もしくは最も近い座標にあるデータポイントを取得する
    /// </summary>
    /// <param name="sameIndex">trueの場合,TargetSeriesのマウスカーソルに最も近いポイントのインデックスと同じ項番を返す</param>
    /// <returns></returns>
    public DataPoint[] GetCursorPoints(Series[] seriesArray, out int[] indexes, bool sameIndex = true)
    {
        // Results line up with seriesArray. A null entry means no point was found, and its slot in
        // indexes stays 0.
        DataPoint[] returnValue = new DataPoint[seriesArray.Count()];
        indexes = new int[seriesArray.Count()];

        if (!IsChartDrawn)
        {
            for (int i = 0; i < returnValue.Count(); i++)
            {
                returnValue[i] = null;
            }

            return returnValue;

        }

        Axis axis = null;
        // Carries the first series' match into later iterations, because with sameIndex only entry
        // 0 writes it.
        int index = -1; // TargetSeriesのindex

        for (int i = 0; i < seriesArray.Count(); i++)
        {
            Series series = seriesArray[i];
            // With sameIndex, each entry after the first reuses the first series' index instead of
            // searching by X. The entry is null when the previous entry is null or this series has
            // too few points.
            if (i != 0 & sameIndex)
            {
                if (returnValue[i - 1] != null && series.Points.Count() > index)
                {
                    indexes[i] = index;
                    returnValue[i] = series.Points[index];
                }
                else
                {
                    returnValue[i] = null;
                }
                continue;
            }
            axis = GetAxisX(series);
            if (series.Points.Count < 1)
            {
                returnValue[i] = null;
                continue;
            }
            // The cursor position is in screen coordinates and is converted to client coordinates.
            // A position outside the control gives null.
            Point clientPoint = this.PointToClient(Forms.Cursor.Position);
            if ((clientPoint.X < 0) || (clientPoint.Y < 0) || (clientPoint.X > this.Size.Width) || (clientPoint.Y > this.Size.Height))
            {
                returnValue[i] = null;
                continue;
            }
            Double xValue;
            try
            {
                // PixelPositionToValue can throw ArgumentException, and that entry then becomes
                // null.
                xValue = axis.PixelPositionToValue(clientPoint.X);
            }
            catch (ArgumentException)
            {
                returnValue[i] = null;
                continue;
            }
            DataPointCollection points = series.Points;
            // Example: X values 0, 10 and 20 with cursor value 16. The search returns 1, then 20 -
            // 16 = 4 is less than 16 - 10 = 6, so index 2 is taken. A tie keeps the left point.
            index = BinarySearch(points, xValue);
            // The search gives the last point at or left of the cursor; the next one is taken when nearer.
            if (index + 1 < points.Count && points[index + 1].XValue - xValue < xValue - points[index].XValue)
            {
                index++;
            }
            indexes[i] = index;
            returnValue[i] = points[index];
        }

        return returnValue;
    }

    /// <summary>
    /// Each number indexes Series, and a number out of range throws before any lookup.
    /// </summary>
    public DataPoint[] GetCursorPoints(int[] seriesNums, out int[] indexes, bool sameIndex = true)
    {
        Series[] seriesArray = new Series[seriesNums.Count()];
        for (int i = 0; i < seriesNums.Count(); i++)
        {
            seriesArray[i] = Series[seriesNums[i]];
        }
        return GetCursorPoints(seriesArray, out indexes, sameIndex);
    }
    /// <summary>
    /// TargetSeriesにより、指定されたSeriesの得失点を基準として最も近い座標にあるデータポイントを取得する
    /// </summary>
    /// <returns></returns>
    public DataPoint[] GetCursorPoints()
    {
        // Returns a one-element array for TargetSeries and discards the index.
        return GetCursorPoints(new Series[] { TargetSeries }, out _);
    }

    /// <summary>
    /// Adds the given lines to the series' X and Y axes. Lines added by earlier calls stay on those
    /// axes.
    /// </summary>
    public void DrawCursorLine(Series series, StripLine verticalLine = null, StripLine horizontalLine = null)
    {
        Axis axisX = GetAxisX(series);
        Axis axisY = GetAxisY(series);

        if (verticalLine != null)
        {
            axisX.StripLines.Add(verticalLine);
        }
        if (horizontalLine != null)
        {
            axisY.StripLines.Add(horizontalLine);
        }
    }
    public void DrawCursorLine(int seriesNo = 0, StripLine verticalLine = null, StripLine horizontalLine = null)
    {
        DrawCursorLine(Series[seriesNo], verticalLine, horizontalLine);
    }

    /// <summary>
    /// Subscribes once; later calls only switch the chart area the handlers work on. The
    /// target-series delegate is stored so RemoveSelectionRangeEvent can unsubscribe it.
    /// </summary>
    public void AddSelectionRangeEvent(ChartArea chartArea)
    {
        if (!_isSelectionRangeEventAdded)
        {
            _selectionRangeEvent_ChartArea = chartArea;
            SelectionRangeChanging += Chart_SelectionRangeChanging;
            SelectionRangeChanged += Chart_SelectionRangeChanged;
            _isSelectionRangeEventAdded = true;
            targetSeriesChanged += _selectionRangeEvent_TargetSeriesChanged = delegate (object sender, Series e)
            {
                if (SelectionRangeExtentionEnabled && e != null)
                {
                    // Binds the selection cursors to the axes of the target series, so the
                    // zoom-out in Chart_SelectionRangeChanged resets those axes.
                    _selectionRangeEvent_ChartArea.CursorX.AxisType = e.XAxisType;
                    _selectionRangeEvent_ChartArea.CursorY.AxisType = e.YAxisType;
                }

            };
        }
        else if (_selectionRangeEvent_ChartArea != chartArea)
        {
            _selectionRangeEvent_ChartArea = chartArea;
        }
    }
    public void AddSelectionRangeEvent(int chartAreaNo = 0)
    {
        AddSelectionRangeEvent(ChartAreas[chartAreaNo]);
    }
    public void RemoveSelectionRangeEvent()
    {
        if (_isSelectionRangeEventAdded)
        {
            // Zoomable and the stored chart area are left as they are.
            _isSelectionRangeEventAdded = false;
            SelectionRangeChanging -= Chart_SelectionRangeChanging;
            SelectionRangeChanged -= Chart_SelectionRangeChanged;
            targetSeriesChanged -= _selectionRangeEvent_TargetSeriesChanged;
        }
    }
    public void RemoveSelectionRangeEvent(int chartAreaNo)
    {
        RemoveSelectionRangeEvent();
    }
    /// <summary>
    /// Set during a drag by Chart_SelectionRangeChanging and read when the selection ends.
    /// </summary>
    private bool _selectionRangeEvent_zoomOutFlag;
    private ChartArea _selectionRangeEvent_ChartArea;
    private EventHandler<Series> _selectionRangeEvent_TargetSeriesChanged;
    private void Chart_SelectionRangeChanging(object sender, CursorEventArgs e)
    {
        if (!SelectionRangeExtentionEnabled)
        {
            return;
        }
        var chartArea = _selectionRangeEvent_ChartArea;
        double newSelectionDiff = 0;
        double selectionDiff = 0;
        // Each event reports one axis, and the span of the other axis comes from that cursor's
        // current selection. Spans are end minus start, so a drag toward lower X gives a negative
        // X span.
        if (e.Axis.AxisName == AxisName.X || e.Axis.AxisName == AxisName.X2)
        {
            newSelectionDiff = e.NewSelectionEnd - e.NewSelectionStart;
            selectionDiff = chartArea.CursorY.SelectionEnd - chartArea.CursorY.SelectionStart;
        }
        else if (e.Axis.AxisName == AxisName.Y || e.Axis.AxisName == AxisName.Y2)
        {
            newSelectionDiff = chartArea.CursorX.SelectionEnd - chartArea.CursorX.SelectionStart;
            selectionDiff = e.NewSelectionEnd - e.NewSelectionStart;
        }
        // Zoom-out is a drag toward lower X and higher Y values: X from 20 to 5 and Y from 1 to 4
        // give -15 and 3. Setting Zoomable off on all four axes stops the chart from zooming into
        // that selection. The next drag's Changing event sets it back on.
        _selectionRangeEvent_zoomOutFlag = (newSelectionDiff < 0 && selectionDiff > 0);
        chartArea.AxisX.ScaleView.Zoomable = !_selectionRangeEvent_zoomOutFlag;
        chartArea.AxisY.ScaleView.Zoomable = !_selectionRangeEvent_zoomOutFlag;
        chartArea.AxisX2.ScaleView.Zoomable = !_selectionRangeEvent_zoomOutFlag;
        chartArea.AxisY2.ScaleView.Zoomable = !_selectionRangeEvent_zoomOutFlag;
    }
    private void Chart_SelectionRangeChanged(object sender, CursorEventArgs e)
    {
        var chartArea = _selectionRangeEvent_ChartArea;
        if (_selectionRangeEvent_zoomOutFlag)
        {
            // Clears the drawn selection on both cursors.
            chartArea.CursorX.SelectionStart = Double.NaN;
            chartArea.CursorX.SelectionEnd = Double.NaN;
            chartArea.CursorY.SelectionStart = Double.NaN;
            chartArea.CursorY.SelectionEnd = Double.NaN;

            // If the extension was turned off during the drag, Zoomable is restored here, because
            // Changing now returns early and would not restore it.
            if (!SelectionRangeExtentionEnabled)
            {
                chartArea.AxisX.ScaleView.Zoomable = true;
                chartArea.AxisY.ScaleView.Zoomable = true;
                chartArea.AxisX2.ScaleView.Zoomable = true;
                chartArea.AxisY2.ScaleView.Zoomable = true;
                _selectionRangeEvent_zoomOutFlag = false;
            }
            else
            {
                // ZoomReset(1) steps back one saved zoom, only on the axis the cursor is bound to,
                // and then the interval is retuned.
                if (chartArea.CursorX.AxisType == AxisType.Primary)
                {
                    chartArea.AxisX.ScaleView.ZoomReset(1);
                    AdjustAxisXInterval(chartArea.AxisX, true);
                }
                else
                {
                    chartArea.AxisX2.ScaleView.ZoomReset(1);
                    AdjustAxisXInterval(chartArea.AxisX2, true);
                }
                if (chartArea.CursorY.AxisType == AxisType.Primary)
                {
                    chartArea.AxisY.ScaleView.ZoomReset(1);
                    AdjustAxisYInterval(chartArea.AxisY, true);
                }
                else
                {
                    chartArea.AxisY2.ScaleView.ZoomReset(1);
                    AdjustAxisYInterval(chartArea.AxisY2, true);
                }
                _selectionRangeEvent_zoomOutFlag = false;
            }
        }
    }
    /// <summary>
    /// 修飾キーから動作を取得する
    /// </summary>
    private readonly Dictionary<Forms.Keys, Action<object, Forms.MouseEventArgs>> mouseWheelEvents = new Dictionary<Forms.Keys, Action<object, Forms.MouseEventArgs>>();
    /// <summary>
    /// Runs when the held modifiers match no key in mouseWheelEvents, including when none are held.
    /// </summary>
    private Action<object, Forms.MouseEventArgs> defaultMouseWheelEvent = null;
    /// <summary>
    /// Records whether MouseWheelAction is subscribed, so it is added at most once.
    /// </summary>
    private bool _isMouseWheelAdded = false;
    /// <summary>
    /// Keysの値が複合の場合、ORで４指定する必要がある -> Keys.Controlはイベントが発火せず修飾子だけを渡すとイベントが発火する
    /// 
    /// actionは拡張したいイベント
    /// </summary>
    /// <param name="modifierKeys"></param>
    /// <param name="action"></param>
    public void AddMouseWheelEvent(Forms.Keys modifierKeys, Action<object, Forms.MouseEventArgs> action)
    {
        // The wheel handler is subscribed on first use and stays until both the table and the
        // default action are empty.
        if (!_isMouseWheelAdded)
        {
            MouseWheel += MouseWheelAction;
            _isMouseWheelAdded = true;
        }

        if (modifierKeys == Forms.Keys.None)
        {
            defaultMouseWheelEvent = action;
        }
        else
        {
            // One action per exact key combination; a second registration for the same keys
            // replaces the first.
            mouseWheelEvents[modifierKeys] = action;
        }
    }

    public void RemoveMouseWheelEvent(Action<object, Forms.MouseEventArgs> action)
    {
        // Matches by delegate equality, so the action is removed under every key it was registered
        // with. The matches are copied to a list first because the dictionary cannot change while
        // it is enumerated.
        var keys = mouseWheelEvents.Where(x => x.Value == action).ToList();
        foreach (var keyPair in keys)
        {
            mouseWheelEvents.Remove(keyPair.Key);
        }

        if (defaultMouseWheelEvent == action)
        {
            defaultMouseWheelEvent = null;
        }

        if (mouseWheelEvents.Count == 0 && defaultMouseWheelEvent == null)
        {
            MouseWheel -= MouseWheelAction;
            _isMouseWheelAdded = false;
        }
    }
    /// <summary>
    /// Removes by key instead of by action, so the same action stays under any other key.
    /// </summary>
    public void RemoveMouseWheelEvent(Forms.Keys modifierKeys)
    {
        if (modifierKeys == Forms.Keys.None)
        {
            defaultMouseWheelEvent = null;
        }
        else
        {
            if (mouseWheelEvents.ContainsKey(modifierKeys))
            {
                mouseWheelEvents.Remove(modifierKeys);
            }
        }
        if (mouseWheelEvents.Count == 0 && defaultMouseWheelEvent == null)
        {
            MouseWheel -= MouseWheelAction;
            _isMouseWheelAdded = false;
        }
    }



    /// <summary>
    /// 渡されたキーに対応した動作を実行
    /// </summary>
    private void MouseWheelAction(object sender, Forms.MouseEventArgs e)
    {
        // Keys must match exactly: Ctrl+Shift does not fall back to a Ctrl entry but goes to the
        // default action.
        var modifier = Forms.Control.ModifierKeys;
        if (mouseWheelEvents.ContainsKey(modifier))
        {
            mouseWheelEvents[modifier](sender, e);
        }
        else
        {
            defaultMouseWheelEvent?.Invoke(sender, e);
        }

    }
    /// <summary>
    /// マウスホイールによるY軸の拡大縮小操作を追加する
    /// </summary>
    /// <param name="modifierKeys">一緒に押下するKeys</param>
    public Action<object, Forms.MouseEventArgs> AddZoomYByMouseWheel(Forms.Keys modifierKeys = Forms.Keys.Control)
    {
        // Returns the delegate for later removal. Unlike the Enabled properties, this does not
        // update the stored key or the flag.
        AddMouseWheelEvent(modifierKeys, ZoomYByMouseWheelEvent);
        return ZoomYByMouseWheelEvent;
    }
    public void RemoveZoomYByMouseWheel()
    {
        RemoveMouseWheelEvent(ZoomYByMouseWheelEvent);
    }
    public Action<object, Forms.MouseEventArgs> AddScrollXByMouseWheel(Forms.Keys modifierKeys = Forms.Keys.Shift)
    {
        AddMouseWheelEvent(modifierKeys, ScrollXByMouseWheelEvent);
        return ScrollXByMouseWheelEvent;
    }
    public void RemoveScrollXByMouseWheel()
    {
        RemoveMouseWheelEvent(ScrollXByMouseWheelEvent);
    }
    public Action<object, Forms.MouseEventArgs> AddScrollYByMouseWheel(Forms.Keys modifierKeys = Forms.Keys.None)
    {
        AddMouseWheelEvent(modifierKeys, ScrollYByMouseWheelEvent);
        return ScrollYByMouseWheelEvent;
    }
    public void RemoveScrollYByMouseWheel()
    {
        RemoveMouseWheelEvent(ScrollYByMouseWheelEvent);
    }
    /// <summary>
    /// These four read TargetSeries on every wheel event, so a new target takes effect on the next
    /// wheel event.
    /// </summary>
    private void ZoomXByMouseWheelEvent(object sender, Forms.MouseEventArgs e)
    {
        ZoomXByMouseWheel(e, GetAxisX(TargetSeries));
    }
    private void ZoomYByMouseWheelEvent(object sender, Forms.MouseEventArgs e)
    {
        ZoomYByMouseWheel(e, GetAxisY(TargetSeries));
    }
    private void ScrollXByMouseWheelEvent(object sender, Forms.MouseEventArgs e)
    {
        ScrollXByMouseWheel(e, GetAxisX(TargetSeries));
    }
    private void ScrollYByMouseWheelEvent(object sender, Forms.MouseEventArgs e)
    {
        ScrollYByMouseWheel(e, GetAxisY(TargetSeries));
    }
    /// <summary>
    /// マウスホイールにてX軸の拡大縮小操作
    /// スケール幅のみ増減し、原点は固定
    /// </summary>
    /// <param name="e">マウスイベント引数</param>
    /// <param name="AxisX">対象のX軸</param>
    public void ZoomXByMouseWheel(Forms.MouseEventArgs e, Axis AxisX = null, bool isCenterCusrsol = true)
    {
        if (AxisX == null)
        {
            AxisX = ChartAreas[0].AxisX;
        }

        AxisScaleView View = AxisX.ScaleView;
        double AxisMax = AxisX.Maximum - AxisX.Minimum;
        double MIN_SCALE_WIDTH = 1;
        // An unzoomed axis (Size NaN) uses its visible span.
        double viewSize = Double.IsNaN(View.Size) ? View.ViewMaximum - View.ViewMinimum : View.Size;
        // The factor 0.999 moves an exact power of ten down one order. Span 100 gives log 1.9996
        // and digit 1, so order 10 and one notch in gives 90 instead of 0. Span 150 gives order
        // 100, so width 50.
        int digit = (int)Math.Log(viewSize * 0.999, 10);
        double order = Math.Pow(10, digit);
        // Delta is 120 per notch. A positive Delta narrows the view and a negative one widens it,
        // and the width is then bounded by 1 and the axis span.
        double viewWidth = viewSize - e.Delta / 120d * order;
        // グラフ幅調整
        viewWidth = MyUtil.Clamp<double>(viewWidth, MIN_SCALE_WIDTH, AxisMax);

        double axisHead;
        if (isCenterCusrsol)
        {
            Point clientPoint = this.PointToClient(Forms.Cursor.Position);

            // Cursor X is bounded to the control width before conversion, so the pivot lies within
            // the control.
            clientPoint.X = MyUtil.Clamp<int>(clientPoint.X, 0, Size.Width);
            double px = AxisX.PixelPositionToValue(clientPoint.X);
            var Pos = Double.IsNaN(View.Position) ? AxisX.Minimum : View.Position;

            // Keeps the value under the cursor at the same relative place. For a view of 0 to 100,
            // cursor at 50 and new width 90, the head is 50 - 50 × 0.9 = 5, so the view becomes 5
            // to 95.
            axisHead = px - (px - Pos) * viewWidth / viewSize;
        }
        else
        {
            // Without the cursor pivot, the view shrinks or grows around its center.
            axisHead = View.Position + (viewSize - viewWidth) / 2;
        }
        // 始点調整
        axisHead = MyUtil.Clamp<double>(axisHead, AxisX.Minimum, AxisX.Maximum - viewWidth);

        // _zoom_saveFlag decides whether this zoom is saved to the view history. It is cleared
        // afterwards, so only the first zoom after UpdateView arms it is saved.
        View.Zoom(axisHead, viewWidth, DateTimeIntervalType.Auto, _zoom_saveFlag);

        AdjustAxisXInterval(AxisX, true);

        _zoom_saveFlag = false;

    }

    /// <summary>
    /// マウスホイールにてY軸の拡大縮小操作
    /// スケール幅のみ増減し、原点は固定
    /// </summary>
    /// <param name="e">マウスイベント引数</param>
    public void ZoomYByMouseWheel(Forms.MouseEventArgs e, Axis axisY = null, bool isCenterCusrsol = true)
    {
        if (axisY == null)
        {
            axisY = ChartAreas[0].AxisY;
        }

        AxisScaleView View = axisY.ScaleView;
        double AxisMax = axisY.Maximum - axisY.Minimum;
        double MIN_SCALE_WIDTH = 1;
        double viewSize = Double.IsNaN(View.Size) ? View.ViewMaximum - View.ViewMinimum : View.Size;
        int digit = (int)Math.Log(viewSize * 0.999, 10);
        double order = Math.Pow(10, digit);
        // Same width rule as the X zoom: span 10 gives log 0.9996 and order 1, so one notch in
        // narrows it to 9.
        double viewWidth = viewSize - e.Delta / 120d * order;

        // グラフ幅調整
        viewWidth = MyUtil.Clamp<double>(viewWidth, MIN_SCALE_WIDTH, AxisMax);

        double axisHead;
        if (isCenterCusrsol)
        {
            Point clientPoint = this.PointToClient(Forms.Cursor.Position);

            clientPoint.Y = MyUtil.Clamp<int>(clientPoint.Y, 0, Size.Height);
            // Pixel Y grows downward, but PixelPositionToValue returns the axis value, so the
            // pivot formula is the same as for X.
            double px = axisY.PixelPositionToValue(clientPoint.Y);
            var Pos = Double.IsNaN(View.Position) ? axisY.Minimum : View.Position;

            axisHead = px - (px - Pos) * viewWidth / viewSize;
        }
        else
        {
            axisHead = View.Position + (viewSize - viewWidth) / 2;
        }
        // 始点調整
        axisHead = MyUtil.Clamp<double>(axisHead, axisY.Minimum, axisY.Maximum - viewWidth);

        View.Zoom(axisHead, viewWidth, DateTimeIntervalType.Auto, _zoom_saveFlag);

        AdjustAxisYInterval(axisY, true);

        // The flag is shared with the X zoom, so only the first zoom on either axis after arming
        // saves the view.
        _zoom_saveFlag = false;

    }

    public void ScrollXByMouseWheel(Forms.MouseEventArgs e, Axis axisX = null)
    {
        if (axisX == null)
        {
            // A null axis falls back to the first chart area's primary axis, as in
            // ScrollYByMouseWheel.
            axisX = ChartAreas[0].AxisX;
        }
        ScrollByMouseWheel(e, axisX);
    }
    public void ScrollYByMouseWheel(Forms.MouseEventArgs e, Axis axisY = null)
    {
        if (axisY == null)
        {
            axisY = ChartAreas[0].AxisY;
        }
        ScrollByMouseWheel(e, axisY);
    }
    public void ScrollByMouseWheel(Forms.MouseEventArgs e, Axis axis)
    {
        AxisScaleView View = axis.ScaleView;

        double Pos = Double.IsNaN(View.Position) ? axis.Minimum : View.Position;
        double viewSize = Double.IsNaN(View.Size) ? View.ViewMaximum - View.ViewMinimum : View.Size;
        // Same order rule as the zooms, but the clamp below raises it to at least 1, so a view
        // narrower than 10 still scrolls by 1 per notch and never by a fraction.
        int digit = (int)Math.Log(viewSize * 0.999, 10);
        double order = Math.Pow(10, digit);
        order = MyUtil.Clamp<double>(order, 1, order);

        // 始点
        double axisHead = Pos + order * e.Delta / 120;

        // 始点のmax調整
        axisHead = MyUtil.Clamp<double>(axisHead, axis.Minimum, axis.Maximum - viewSize);

        // Example: view 0 to 30 on an axis from 0 to 100 gives order 10. One notch up starts the
        // view at 10, and one notch down from 0 stays at 0 after bounding.
        View.Scroll(axisHead);

        // Then the matching interval rule runs for the scrolled axis.
        if (axis.AxisName == AxisName.X || axis.AxisName == AxisName.X2)
        {
            AdjustAxisXInterval(axis, true);
        }
        else
        {
            AdjustAxisYInterval(axis, true);
        }
    }
    /// <summary>
    /// Armed by UpdateView and cleared by each wheel zoom on either axis.
    /// </summary>
    private bool _zoom_saveFlag = false;


    #endregion

    #region プロパティ２
    public enum Orientation
    {
        None,
        Vertical,
        horizontal,
    }
    #endregion 
    #region フィールド２
    /// <summary>
    /// View of the first chart area after the last paint that completed, used by OnPaint's
    /// rollback. NaN until then.
    /// </summary>
    private double _lastViewMinimumX = double.NaN;
    private double _lastViewMinimumY = double.NaN;
    private double _lastViewMinimumY2 = double.NaN;
    private double _lastViewSizeX = double.NaN;
    private double _lastViewSizeY = double.NaN;
    private double _lastViewSizeY2 = double.NaN;
    #endregion
    #region メソッド２
    // コントロールで拡大したときにビューの値を更新する
    protected override void OnPaint(Forms.PaintEventArgs e)
    {
        // Set before painting, so the first paint enables UpdateView and GetCursorPoints even if
        // it throws.
        IsChartDrawn = true;
        try
        {
            // A view can make the base paint throw OverflowException. The catch then restores the
            // last view that painted (the unzoomed view before the first paint), and paints again.
            base.OnPaint(e);

            // Recorded only after the base paint has returned.
            _lastViewSizeX = ChartAreas[0].AxisX.ScaleView.Size;
            _lastViewMinimumX = ChartAreas[0].AxisX.ScaleView.ViewMinimum;

            _lastViewSizeY = ChartAreas[0].AxisY.ScaleView.Size;
            _lastViewMinimumY = ChartAreas[0].AxisY.ScaleView.ViewMinimum;

            _lastViewSizeY2 = ChartAreas[0].AxisY2.ScaleView.Size;
            _lastViewMinimumY2 = ChartAreas[0].AxisY2.ScaleView.ViewMinimum;
        }
        catch (OverflowException)
        {
            // Restores only the first chart area's X, Y and Y2 views, using the recorded
            // ViewMinimum as the position. AxisX2 and other areas are left as they are.
            ChartAreas[0].AxisX.ScaleView.Position = _lastViewMinimumX;
            ChartAreas[0].AxisX.ScaleView.Size = _lastViewSizeX;

            ChartAreas[0].AxisY.ScaleView.Position = _lastViewMinimumY;
            ChartAreas[0].AxisY.ScaleView.Size = _lastViewSizeY;

            ChartAreas[0].AxisY2.ScaleView.Position = _lastViewMinimumY2;
            ChartAreas[0].AxisY2.ScaleView.Size = _lastViewSizeY2;

            // The retry paints once. If the restored view overflows as well, the exception is thrown.
            base.OnPaint(e);
        }
    }
    #endregion

    #region Windows フォーム デザイナーで生成されたコード
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
    /// <summary>
    /// Creates the container that Dispose releases and sets a starting client size of 800 by 450.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        this.ClientSize = new System.Drawing.Size(800, 450);
    }
    private System.ComponentModel.IContainer components = null;
    #endregion
}
