using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Visifire.Charts;
using SLMitsuControls;
using SLWCFFlipBook.PoshboardWCFRef;

namespace SLWCFFlipBook
{
    public partial class Page : UserControl,IDataProvider
    {
        #region fields
        /// <summary>
        /// True while the front (book) side faces the user. False while the code editor side shows.
        /// </summary>
        private bool _front = true;
        private Storyboard _sb = new Storyboard();
        /// <summary>
        /// This is the time of the final flip keyframe. Seeking here before resuming with
        /// AutoReverse plays the flip backwards.
        /// </summary>
        private TimeSpan _tsLastFrame = new TimeSpan();
        public List<Control> VisifirePages;
        private Chart BlackChart = new Chart();
        private double width;
        private double height;
        #endregion
        #region constructor
        public Page(string PoshCharts)
        {
            InitializeComponent();
            Loaded += PageLoaded;
            btnRotate.Click += btnRotateClick;
            btnExecute.Click += btnExecute_Click;
            btnFullScreen.Click += btnFullScreen_Click;

            //Visualize the charts on a chart object FlipIt
            if (PoshCharts != "@PowerShellCode@")
            {
                CreateChart(PoshCharts);
            }

        }
        #endregion
        #region mouse events
        void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }

        #endregion
        #region iprovider methods
        public object GetItem(int index)
        {
            return this.VisifirePages[index];
        }
        public int GetCount()
        {
            return this.VisifirePages.Count;
        }
        #endregion
        #region events
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.book.AnimateToNextPage(300);
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            this.book.AnimateToPreviousPage(300);
        }
        private void btnRotateClick(object sender, RoutedEventArgs e)
        {
            if (_front)
            {
                // Forward play restarts the storyboard from the beginning. The editor is shown and
                // focused so code can be typed right away.
                _sb.Pause();
                _sb.AutoReverse = false;
                _sb.Begin();
                _front = false;
                txtPoshCode.Visibility = Visibility.Visible;
                txtPoshCode.IsEnabled = true;
                txtPoshCode.Focus();
            }
            else
            {
                _sb.Pause();
                _sb.AutoReverse = true;
                // Running in reverse means seeking to the last keyframe and resuming with
                // AutoReverse on. This plays the flip backwards towards the front side.
                _sb.Seek(_tsLastFrame);
                _sb.Resume();
                _front = true;
            }
        }

        #endregion
        void btnExecute_Click(object sender, RoutedEventArgs e)
        {
            // A new client is made for each click and closed in the completion handler.
            Service1Client webService = new Service1Client();
            webService.ExecutePowerShellCodeCompleted += webService_ExecutePowerShellCodeCompleted;
            webService.ExecutePowerShellCodeAsync(txtPoshCode.Text);
            // If the code editor side is showing, the book flips back to the front so the result
            // is visible.
            if (_front)
            {

            }
            else
            {
                _sb.Pause();
                _sb.AutoReverse = true;
                _sb.Seek(_tsLastFrame);
                _sb.Resume();
                _front = true;
            }
        }
        void btnFullScreen_Click(object sender, RoutedEventArgs e)
        {
            // The FullScreenChanged handler runs after this and sizes the controls again. The
            // ActualWidth and ActualHeight read here may still be the windowed size.
            Application.Current.Host.Content.IsFullScreen = true;
            front.Width = Application.Current.Host.Content.ActualWidth;
            front.Height = Application.Current.Host.Content.ActualHeight;
            LayoutRoot.Width = Application.Current.Host.Content.ActualWidth;
            LayoutRoot.Height = Application.Current.Host.Content.ActualHeight;
            book.Width = Application.Current.Host.Content.ActualWidth * 0.9;
            book.Height = Application.Current.Host.Content.ActualHeight;
        }

        void PageLoaded(object sender, RoutedEventArgs e)
        {

            TransformGroup tg = new TransformGroup();
            ScaleTransform scale = new ScaleTransform();
            // The declared size is kept so Resized can restore it when leaving full screen.
            height = Height;
            width = Width;
            Application.Current.Host.Content.Resized += Resized ;
            Application.Current.Host.Content.FullScreenChanged += Resized;

            //Visifire "fliptransform"
            tg.Children.Add(scale);
            screens.RenderTransform = tg;
            //pull out visifire animation and use our own; 
            AnimateFlip(_sb, scale, out _tsLastFrame);


            //add Visifire animation to Resources
            LayoutRoot.Resources.Add("Animation", _sb);
        }

        private void Resized(object sender, EventArgs e)
        {
            if(Application.Current.Host.Content.IsFullScreen == true)
            {
                front.Width = Application.Current.Host.Content.ActualWidth;
                front.Height = Application.Current.Host.Content.ActualHeight;
                LayoutRoot.Width = Application.Current.Host.Content.ActualWidth;
                LayoutRoot.Height = Application.Current.Host.Content.ActualHeight;
                book.Width = Application.Current.Host.Content.ActualWidth * 0.9;
                book.Height = Application.Current.Host.Content.ActualHeight;
            }
            else
            {
                front.Width = width;
                front.Height = height;
                LayoutRoot.Width = width;
                LayoutRoot.Height = height;
                book.Width = width * 0.9;
                book.Height = height;
            }
            
        }

        void webService_ExecutePowerShellCodeCompleted(object sender, ExecutePowerShellCodeCompletedEventArgs e)
        {
            ((Service1Client)sender).CloseAsync();
            // e.Result rethrows the call's exception, so Error is checked first. Either the result
            // or the error text goes through CreateChart.
            CreateChart(e.Error == null ? e.Result : e.Error.Message);
        }
        private void CreateChart(string chartsdata)
        {
            VisifirePages = new List<Control>();
            // Text without § is shown as one plain text page. This covers the service's error
            // message.
            if (!chartsdata.Contains('§'))
            {
                TextBox textPage = new TextBox();
                textPage.Text = chartsdata;
                textPage.VerticalAlignment = VerticalAlignment.Stretch;
                textPage.TextAlignment = TextAlignment.Center;
                textPage.TextWrapping = TextWrapping.Wrap;
                textPage.FontSize = 25;
                textPage.Background = new SolidColorBrush(Colors.Black);
                textPage.Foreground = new SolidColorBrush(Colors.White);
                textPage.OpacityMask = new SolidColorBrush(Colors.White);
                textPage.Opacity = 0.8;
                VisifirePages.Add(textPage);
                this.book.SetData(this);
            }
            else
            {
                TextBox coverPage = new TextBox();
                coverPage.Text = "Your scripts\r\n";
                coverPage.Text = coverPage.Text + "inside\r\n";
                coverPage.Text = coverPage.Text + "Mitsu Flipbook Control\r\n";
                coverPage.VerticalAlignment = VerticalAlignment.Stretch;
                coverPage.TextAlignment = TextAlignment.Center;
                coverPage.FontSize = 25;
                coverPage.Background = new SolidColorBrush(Colors.Black);
                coverPage.Foreground = new SolidColorBrush(Colors.White);
                coverPage.OpacityMask = new SolidColorBrush(Colors.White);
                coverPage.Opacity = 0.8;
                VisifirePages.Add(coverPage);



                // Visifire 
                foreach(string a in chartsdata.Split('§'))
                {
                    // Check if array
                    // element is not empty
                    if (a != "\r\n\r\n" && a != "")
                    {

                        //Visifire
                        BlackChart = new Chart();

                        //New title
                        string[] fullchart = a.Split('£');
                        // Each record holds five £-separated fields: title, series types, legends,
                        // labels and points. Fewer fields throw IndexOutOfRangeException.
                        string title = fullchart[0];
                        string series = fullchart[1];
                        string legend = fullchart[2];
                        string labels = fullchart[3];
                        string points = fullchart[4];
                        // The series field ends with a trailing µ, so the last split element is
                        // dropped. For example, "BarµLineµ" gives count 2.
                        int count = series.Split('µ').Count() - 1;

                        // Chart properties
                        BlackChart.Background = new SolidColorBrush(Colors.Black);
                        BlackChart.Width = 430;
                        BlackChart.Height = 420;
                        BlackChart.AnimationEnabled = false;
                      


                        //Chart title
                        Title t = new Title();
                        // The title field must have at least three µ-parts: chart title, X-axis
                        // title and Y-axis title. An empty axis title adds no axis.
                        t.Text = title.Split('µ')[0];
                        t.FontSize = 25;
                        BlackChart.Titles.Add(t);

                        //Chart axii
                        if (title.Split('µ')[1] != "")
                        {
                            Axis axisX = new Axis();
                            axisX.Title = title.Split('µ')[1];
                            BlackChart.AxesX.Add(axisX);
                        }
                        if (title.Split('µ')[2] != "")
                        {
                            Axis axisY = new Axis();
                            axisY.Title = title.Split('µ')[2];
                            BlackChart.AxesY.Add(axisY);
                        }

                        for(int j = 0; j< count; j++)
                        {
                            DataSeries ds = new DataSeries();

                            // An unmatched type name leaves RenderAs at its default.
                            switch (series.Split('µ')[j])                   
                            {
                                //Chart type
                                case "Area":
                                    ds.RenderAs = RenderAs.Area;
                                    break;
                                case "Bar":
                                    ds.RenderAs = RenderAs.Bar;
                                    break;
                                case "Bubble":
                                    ds.RenderAs = RenderAs.Bubble;
                                    break;
                                case "Column":
                                    ds.RenderAs = RenderAs.Column;
                                    break;
                                case "Doughnut":
                                    ds.RenderAs = RenderAs.Doughnut;
                                    break;
                                case "Line":
                                    ds.RenderAs = RenderAs.Line;
                                    break;
                                case "Pie":
                                    ds.RenderAs = RenderAs.Pie;
                                    break;
                                case "Point":
                                    ds.RenderAs = RenderAs.Point;
                                    break;
                                case "StackedArea":                
                                    ds.RenderAs = RenderAs.StackedArea;
                                    break;
                                case "StackedBar":
                                    ds.RenderAs = RenderAs.StackedBar;
                                    break;
                                case "StackedColumn":
                                    ds.RenderAs = RenderAs.StackedColumn;
                                    break;
                            }
                            //Chart initialize
                            ds.Name = legend.Split('µ')[j];
                            ds.LegendText = legend.Split('µ')[j];
                            int p = points.Split('µ').Count();
                            int y = 0;
                            // With several series, series j takes only points part j. Its
                            // ¤-separated values are labelled in order by labels[0], labels[1] and
                            // so on.
                            if (count > 1)
                            {
                                //Chart properties for bar and column charts
                                var cln = points.Split('µ')[j];
                                foreach (string value in cln.Split('¤'))
                                {
                                    if (value != "")
                                    {
                                        DataPoint dtPoint = new DataPoint();
                                        dtPoint.YValue = Convert.ToDouble(value);
                                        dtPoint.AxisXLabel = labels.Split('µ')[y];
                                        ds.DataPoints.Add(dtPoint);
                                        y++;
                                    }
                                }

                                //Visifire 
                                BlackChart.Series.Add(ds);
                            }
                            // With a single series, every points part i contributes its values,
                            // all labelled with labels[i]. When count is 0 the outer loop does not
                            // run, and the chart has no series.
                            if (count < 2)
                            {
                                //Chart properties for pie charts
                                for (int i = 0; i < p; i++)
                                {
                                    var cln = points.Split('µ')[i];
                                    foreach (string value in cln.Split('¤'))
                                    {
                                        if (value != "")
                                        {
                                            DataPoint dtPoint = new DataPoint();
                                            dtPoint.YValue = Convert.ToDouble(value);
                                            dtPoint.AxisXLabel = labels.Split('µ')[i];
                                            ds.DataPoints.Add(dtPoint);
                                        }
                                    }
                                }
                                //Visifire
                                BlackChart.Series.Add(ds);
                            }
                        }
                        VisifirePages.Add(BlackChart);
                    }
                    this.book.SetData(this);
                }
                int ic = 0;
                // Even-indexed pages flip forward on click and odd-indexed pages flip back. The
                // pages are new each call, so handlers never stack up.
                foreach (Control tb in this.VisifirePages)
                {
                    if (ic % 2 == 0)
                        tb.MouseLeftButtonDown += Button_Click;
                    else
                        tb.MouseLeftButtonDown += Button_Click_1;
                    ic++;
                }
            }
        }

        /// <summary>
        /// A spline with control points (0,0) and (1,1) gives a linear interpolation.
        /// </summary>
        private static KeySpline DefineKeySpline(double cp1X, double cp1Y,
                                double cp2X, double cp2Y)
        {
            return new KeySpline()
            {
                ControlPoint1 = new Point(cp1X, cp1Y),
                ControlPoint2 = new Point(cp2X, cp2Y)
            };
        }
        /// <summary>
        /// This builds discrete ScaleX keyframes 7 ms apart plus the opacity fades for both sides
        /// into sb. The end time is both returned and passed out.
        /// </summary>
        private TimeSpan AnimateFlip(Storyboard sb, ScaleTransform scale, out TimeSpan tsLastFrame)
        {
            double amountToFlip = 4d;
            double currentDeg = 0d;
            double isFlippingSwitch = 2d;

            tsLastFrame = new TimeSpan();
            TimeSpan tsIndex = new TimeSpan();
            int keyframes = 1;
            DoubleAnimationUsingKeyFrames aniCaptureFlip = new DoubleAnimationUsingKeyFrames();
            // The loop stops only when currentDeg lands exactly on 180 while the scale is
            // negative. With a 4 degree step that happens on frame 45, so the flip ends at 45 × 7
            // = 315 ms. A step that never hits 180 exactly keeps the loop running.
            while (currentDeg != (isFlippingSwitch * 180))
            {
                currentDeg += amountToFlip;
                double currentRad = currentDeg * (Math.PI / 180);
                double scaleX = Math.Cos(currentRad);
                DiscreteDoubleKeyFrame dkfFrontCaptureFlip = new DiscreteDoubleKeyFrame();
                // Squaring the cosine keeps ScaleX between 0 and 1. The content shrinks to nothing
                // at 90 degrees and grows back by 180 degrees instead of mirroring.
                dkfFrontCaptureFlip.Value = scaleX * scaleX;
                tsLastFrame = TimeSpan.FromMilliseconds(keyframes * 7);
                isFlippingSwitch = scaleX < 0 ? 1 : 0;
                if (isFlippingSwitch == 1 && tsIndex.Ticks == 0)
                {
                    // This records the first frame past 90 degrees, frame 23 at 161 ms. It is the
                    // midpoint where the sides swap.
                    tsIndex = tsLastFrame;
                }

                dkfFrontCaptureFlip.KeyTime = KeyTime.FromTimeSpan(tsLastFrame);
                aniCaptureFlip.KeyFrames.Add(dkfFrontCaptureFlip);
                currentDeg %= 360;
                keyframes++;
            }

            Storyboard.SetTarget(aniCaptureFlip, scale);
            Storyboard.SetTargetProperty(aniCaptureFlip,
               new PropertyPath("(ScaleX)"));
            sb.Children.Add(aniCaptureFlip);
            // The back side fades in from 0 to its declared opacity between the midpoint and 100
            // ms later (161 to 261 ms). Milliseconds is only the millisecond component, so this
            // holds only while the midpoint stays under one second.
            VisualizeSide(sb, tsIndex, 0, TimeSpan.FromMilliseconds(tsIndex.Milliseconds + 100), back.Opacity, back);
            // The front side fades out over the 100 ms before the midpoint (61 to 161 ms).
            VisualizeSide(sb, TimeSpan.FromMilliseconds(tsIndex.Milliseconds - 100), front.Opacity, tsIndex, 0, front);
            // This must run after the line above reads back.Opacity. Otherwise the fade-in target
            // would become 0 and the back would never appear.
            back.Opacity = 0;
            return tsLastFrame;
        }
        /// <summary>
        /// This adds a two-keyframe opacity animation on side, going from opacityStart at tsStart
        /// to opacityEnd at tsEnd.
        /// </summary>
        private void VisualizeSide(Storyboard sb, TimeSpan tsStart, double opacityStart, TimeSpan tsEnd, double opacityEnd, UIElement side)
        {
            DoubleAnimationUsingKeyFrames dakSide = new DoubleAnimationUsingKeyFrames();
            SplineDoubleKeyFrame spdFrameStart = new SplineDoubleKeyFrame();
            spdFrameStart.Value = opacityStart;
            spdFrameStart.KeyTime = tsStart;
            spdFrameStart.KeySpline = DefineKeySpline(0, 0, 1, 1);
            dakSide.KeyFrames.Add(spdFrameStart);
            SplineDoubleKeyFrame spdFrameEnd = new SplineDoubleKeyFrame();
            spdFrameEnd.Value = opacityEnd;
            spdFrameEnd.KeyTime = tsEnd;
            spdFrameEnd.KeySpline = DefineKeySpline(0, 0, 1, 1);
            dakSide.KeyFrames.Add(spdFrameEnd);
            Storyboard.SetTarget(dakSide, side);
            Storyboard.SetTargetProperty(dakSide, new PropertyPath("(UIElement.Opacity)"));
            sb.Children.Add(dakSide);
        }
    }
}
