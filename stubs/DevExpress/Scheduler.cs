// Stand-in for the DevExpress scheduler in its timeline view: cells of the finest enabled time
// scale from Start, a header row per enabled scale, a row per resource in the resources tree's
// order and a bar per appointment, all read from the storage's bound lists.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils.Menu;
using DevExpress.XtraScheduler.UI;

namespace DevExpress.XtraScheduler
{
    public enum SchedulerViewType { Timeline }

    public enum SchedulerGroupType { Resource }

    public enum UsedAppointmentType { None }

    public enum AppointmentContinueArrowDisplayType { Never }

    public enum AppointmentSnapToCellsMode { Never }

    public enum AppointmentTimeDisplayType { Clock }

    public enum NavigationButtonVisibility { Never }

    public class SchedulerControl : Control, System.ComponentModel.ISupportInitialize
    {
        internal const int RowHeight = 20;
        internal const int CellWidth = 60;
        private SchedulerStorage storage;
        private DateTime start;
        private List<Appointment> appointments;

        public SchedulerControl()
        {
            DoubleBuffered = true;
            BackColor = Color.White;
        }

        public SchedulerViewType ActiveViewType { get; set; }

        public SchedulerGroupType GroupType { get; set; }

        public object MenuManager { get; set; }

        public DateTime Start
        {
            get => start;
            set
            {
                start = value;
                Invalidate();
            }
        }

        public SchedulerStorage Storage
        {
            get => storage;
            set
            {
                storage = value;
                storage.Appointments.Changed += (sender, e) => RefreshData();
                storage.Resources.Changed += (sender, e) => ResourcesChanged?.Invoke(this, e);
            }
        }

        /// <summary>
        /// These customization options are never read. The stub has no way to create, edit or
        /// delete appointments with the mouse, whereas DevExpress allows all three by default.
        /// </summary>
        public SchedulerOptionsCustomization OptionsCustomization { get; } = new SchedulerOptionsCustomization();

        public SchedulerOptionsRangeControl OptionsRangeControl { get; } = new SchedulerOptionsRangeControl();

        public ResourceNavigator ResourceNavigator { get; } = new ResourceNavigator();

        public SchedulerViewRepository Views { get; } = new SchedulerViewRepository();

        public TimelineView TimelineView => Views.TimelineView;

        public AppointmentBaseCollection SelectedAppointments { get; } = new AppointmentBaseCollection();

        public event PopupMenuShowingEventHandler PopupMenuShowing;

        internal event EventHandler ResourcesChanged;

        internal ResourcesTree ResourcesTree { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>Rebuilds the appointments from the data and repaints.</summary>
        public void RefreshData()
        {
            appointments = null;
            SelectedAppointments.Clear();
            Invalidate();
        }

        private List<Appointment> Appointments => appointments ?? (appointments = storage.Appointments.Build());

        private List<TimeScale> EnabledScales => TimelineView.Scales.Where(scale => scale.Enabled).ToList();

        internal int HeaderHeight => Math.Max(1, TimelineView.Scales.Count(scale => scale.Enabled)) * RowHeight;

        /// <summary>The x of a time: whole cells of the finest enabled scale from Start, then the part of a cell.</summary>
        private int X(TimeScale finest, DateTime time)
        {
            DateTime cell = finest.Floor(start);
            if (time < cell)
                return -1;

            for (int x = 0; x <= Width; x += CellWidth)
            {
                DateTime next = finest.Next(cell);
                if (time < next)
                    return x + (int)(CellWidth * (time - cell).Ticks / (next - cell).Ticks);
                cell = next;
            }

            return Width + 1;
        }

        private Rectangle BarBounds(TimeScale finest, List<object> rows, Appointment appointment)
        {
            int row = rows.IndexOf(appointment.ResourceId);
            int top = HeaderHeight + row * RowHeight + 2;
            return row < 0 ? Rectangle.Empty : Rectangle.FromLTRB(X(finest, appointment.Start), top, X(finest, appointment.End), top + RowHeight - 4);
        }

        /// <summary>
        /// Rows come only from the visible nodes of a linked ResourcesTree. With none linked, the
        /// timeline has no rows and draws no bars, unlike DevExpress, which lists the storage's
        /// resources itself.
        /// </summary>
        private List<object> ResourceRows =>
            ResourcesTree?.VisibleNodes.Select(node => node.GetValue(storage.Resources.Mappings.Id)).ToList() ?? new List<object>();

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics graphics = e.Graphics;
            List<TimeScale> scales = EnabledScales;
            if (scales.Count == 0)
                return;

            TimeScale finest = scales.Last();
            for (int i = 0; i < scales.Count; i++)
            {
                for (DateTime time = scales[i].Floor(finest.Floor(start)); X(finest, time) <= Width; time = scales[i].Next(time))
                {
                    var header = Rectangle.FromLTRB(Math.Max(0, X(finest, time)), i * RowHeight, X(finest, scales[i].Next(time)), (i + 1) * RowHeight);
                    graphics.FillRectangle(SystemBrushes.Control, header);
                    graphics.DrawRectangle(SystemPens.ControlDark, header);
                    TextRenderer.DrawText(graphics, scales[i].Format(time), Font, header, ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                }
            }

            List<object> rows = ResourceRows;
            for (int x = 0; x <= Width; x += CellWidth)
                graphics.DrawLine(Pens.Gainsboro, x, HeaderHeight, x, HeaderHeight + rows.Count * RowHeight);
            for (int row = 1; row <= rows.Count; row++)
                graphics.DrawLine(Pens.Gainsboro, 0, HeaderHeight + row * RowHeight, Width, HeaderHeight + row * RowHeight);

            foreach (Appointment appointment in Appointments)
            {
                Rectangle bar = BarBounds(finest, rows, appointment);
                if (bar.IsEmpty)
                    continue;
                using (var brush = new SolidBrush(storage.Appointments.Labels[appointment.Label].Color))
                    graphics.FillRectangle(brush, bar);
                graphics.DrawRectangle(SelectedAppointments.Contains(appointment) ? Pens.Black : Pens.Gray, bar);
                TextRenderer.DrawText(graphics, appointment.Subject, Font, bar, Color.Black, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }
        }

        /// <summary>Selects the bar under the mouse; a right click then offers the popup menu.</summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            SelectedAppointments.Clear();
            List<TimeScale> scales = EnabledScales;
            List<object> rows = ResourceRows;
            Appointment hit = scales.Count == 0 ? null : Appointments.LastOrDefault(appointment => BarBounds(scales.Last(), rows, appointment).Contains(e.Location));
            if (hit != null)
                SelectedAppointments.Add(hit);
            Invalidate();

            if (e.Button != MouseButtons.Right)
                return;

            var menu = new DXPopupMenu();
            // The menu always starts with a single Go to Today item, whether or not a bar was hit.
            // DevExpress instead hands handlers a different default menu for appointments than for
            // empty cells.
            menu.Items.Add(new DXMenuItem("Go to Today", (sender, args) => Start = DateTime.Today));
            PopupMenuShowing?.Invoke(this, new PopupMenuShowingEventArgs(menu));
            if (menu.Items.Count == 0)
                return;

            var strip = new ContextMenuStrip();
            foreach (DXMenuItem item in menu.Items)
                strip.Items.Add(item.Caption, null, item.Click);
            strip.Show(this, e.Location);
        }
    }

    public class PopupMenuShowingEventArgs : EventArgs
    {
        internal PopupMenuShowingEventArgs(DXPopupMenu menu)
        {
            Menu = menu;
        }

        public DXPopupMenu Menu { get; }
    }

    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);

    public class SchedulerOptionsCustomization
    {
        public UsedAppointmentType AllowAppointmentCreate { get; set; }

        public UsedAppointmentType AllowAppointmentDelete { get; set; }

        public UsedAppointmentType AllowAppointmentEdit { get; set; }
    }

    public class SchedulerOptionsRangeControl
    {
        public TimeScaleCollection Scales { get; } = new TimeScaleCollection();
    }

    public class ResourceNavigator
    {
        public NavigatorButtons Buttons { get; } = new NavigatorButtons();
    }

    public class NavigatorButtons
    {
        public NavigatorButton Append { get; } = new NavigatorButton();

        public NavigatorButton First { get; } = new NavigatorButton();

        public NavigatorButton Last { get; } = new NavigatorButton();

        public NavigatorButton Next { get; } = new NavigatorButton();

        public NavigatorButton NextPage { get; } = new NavigatorButton();

        public NavigatorButton Prev { get; } = new NavigatorButton();

        public NavigatorButton PrevPage { get; } = new NavigatorButton();

        public NavigatorButton Remove { get; } = new NavigatorButton();
    }

    public class NavigatorButton
    {
        public bool Visible { get; set; } = true;
    }

    public class SchedulerViewRepository
    {
        public DayView DayView { get; } = new DayView();

        public WorkWeekView WorkWeekView { get; } = new WorkWeekView();

        public GanttView GanttView { get; } = new GanttView();

        public TimelineView TimelineView { get; } = new TimelineView();
    }

    public class DayView
    {
        public List<TimeRuler> TimeRulers { get; } = new List<TimeRuler>();
    }

    public class WorkWeekView : DayView
    {
    }

    public class TimelineView
    {
        public TimeScaleCollection Scales { get; } = new TimeScaleCollection();

        public TimelineAppointmentDisplayOptions AppointmentDisplayOptions { get; } = new TimelineAppointmentDisplayOptions();

        public CellsAutoHeightOptions CellsAutoHeightOptions { get; } = new CellsAutoHeightOptions();

        public NavigationButtonVisibility NavigationButtonVisibility { get; set; }

        /// <summary>
        /// ResourcesPerPage and ShowResourceHeaders are never read. The stub draws no resource
        /// header column and shows every row, while DevExpress applies both settings.
        /// </summary>
        public int ResourcesPerPage { get; set; }

        public bool ShowResourceHeaders { get; set; }
    }

    public class GanttView : TimelineView
    {
    }

    public class TimelineAppointmentDisplayOptions
    {
        public bool AppointmentAutoHeight { get; set; }

        public AppointmentContinueArrowDisplayType ContinueArrowDisplayType { get; set; }

        public AppointmentSnapToCellsMode SnapToCellsMode { get; set; }

        public AppointmentTimeDisplayType TimeDisplayType { get; set; }
    }

    public class CellsAutoHeightOptions
    {
        public bool Enabled { get; set; }
    }

    public class TimeRuler
    {
        public string TimeZoneId { get; set; }

        public bool UseClientTimeZone { get; set; }
    }

    public class TimeScaleCollection : List<TimeScale>
    {
    }

    /// <summary>A unit of the timeline: a number of months, or else a fixed length from midnight.</summary>
    public class TimeScale
    {
        private readonly int months;
        private readonly TimeSpan length;
        private readonly string format;

        internal TimeScale(int months, TimeSpan length, string format)
        {
            this.months = months;
            this.length = length;
            this.format = format;
        }

        public bool Enabled { get; set; } = true;

        internal virtual TimeSpan Length => length;

        /// <summary>
        /// Fixed-length scales are floored to whole lengths counted from DateTime.MinValue, which
        /// is a Monday, so week cells always start on Monday. The DevExpress week scale instead
        /// follows a first-day-of-week setting.
        /// </summary>
        internal DateTime Floor(DateTime time) =>
            months > 0 ? new DateTime(time.Year, (time.Month - 1) / months * months + 1, 1) : new DateTime(time.Ticks - time.Ticks % Length.Ticks);

        internal DateTime Next(DateTime time) => months > 0 ? time.AddMonths(months) : time + Length;

        internal virtual string Format(DateTime time) => time.ToString(format);
    }

    public class TimeScaleYear : TimeScale
    {
        public TimeScaleYear() : base(12, TimeSpan.Zero, "yyyy") { }
    }

    public class TimeScaleQuarter : TimeScale
    {
        public TimeScaleQuarter() : base(3, TimeSpan.Zero, null) { }

        internal override string Format(DateTime time) => "Q" + ((time.Month + 2) / 3) + " " + time.Year;
    }

    public class TimeScaleMonth : TimeScale
    {
        public TimeScaleMonth() : base(1, TimeSpan.Zero, "MMM yyyy") { }
    }

    public class TimeScaleWeek : TimeScale
    {
        public TimeScaleWeek() : base(0, TimeSpan.FromDays(7), "d MMM") { }
    }

    public class TimeScaleDay : TimeScale
    {
        public TimeScaleDay() : base(0, TimeSpan.FromDays(1), "d MMM") { }
    }

    public class TimeScaleHour : TimeScale
    {
        public TimeScaleHour() : base(0, TimeSpan.FromHours(1), "HH:mm") { }
    }

    public class TimeScale15Minutes : TimeScale
    {
        public TimeScale15Minutes() : base(0, TimeSpan.FromMinutes(15), "HH:mm") { }
    }

    public class TimeScaleFixedInterval : TimeScale
    {
        public TimeScaleFixedInterval() : base(0, TimeSpan.Zero, null) { }

        public TimeSpan Value { get; set; } = TimeSpan.FromHours(1);

        public string DisplayFormat { get; set; } = "HH:mm";

        public string DisplayName { get; set; }

        public string MenuCaption { get; set; }

        internal override TimeSpan Length => Value;

        internal override string Format(DateTime time) => time.ToString(DisplayFormat);
    }
}
