// Stand-in for the Visifire charts, a renderer that can't be had here: the members that the app sets, and a chart
// that renders as one line of text (title, axis titles, each series' kind and legend with its label=value points).
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace Visifire.Charts
{
    public enum RenderAs { Column, Line, Pie, Bar, Area, Doughnut, StackedColumn, StackedBar, StackedArea, Bubble, Point }

    public class Chart : Control
    {
        public bool AnimationEnabled { get; set; }
        public List<Title> Titles { get; } = new List<Title>();
        public List<Axis> AxesX { get; } = new List<Axis>();
        public List<Axis> AxesY { get; } = new List<Axis>();
        public List<DataSeries> Series { get; } = new List<DataSeries>();

        public override string ToString() => string.Join(" ", Titles.Select(t => t.Text)
            .Concat(AxesX.Select(a => "(x: " + a.Title + ")"))
            .Concat(AxesY.Select(a => "(y: " + a.Title + ")"))
            .Concat(Series.Select(s => $"[{s.RenderAs} {s.LegendText}: "
                + string.Join(", ", s.DataPoints.Select(p => p.AxisXLabel + "=" + p.YValue)) + "]")));
    }

    public class Title
    {
        public string Text { get; set; }
        public double FontSize { get; set; }
    }

    public class Axis
    {
        public string Title { get; set; }
    }

    public class DataSeries
    {
        public RenderAs RenderAs { get; set; }
        public string Name { get; set; }
        public string LegendText { get; set; }
        public List<DataPoint> DataPoints { get; } = new List<DataPoint>();
    }

    public class DataPoint
    {
        public double YValue { get; set; }
        public string AxisXLabel { get; set; }
    }
}
