using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using SLMitsuControls;
using SLWCFFlipBook;
using Xunit;

// One class: the app is one per process, so these tests don't run side by side.
public class PageTests
{
    /// <summary>
    /// The working directory is the build output three folders under tests, so this climbs to the
    /// repository root.
    /// </summary>
    static readonly string Charts = File.ReadAllText("../../../../example/charts.txt");

    static Page Start(string charts, Uri source = null)
    {
        var app = new App();
        app.Host.Source = source;
        // The 900 and 600 expected after full screen come from this size.
        app.Host.Content.ActualWidth = 1000;
        app.Host.Content.ActualHeight = 600;
        app.Start(new Dictionary<string, string> { ["PoshCharts"] = charts });
        return (Page)app.RootVisual;
    }

    static T Named<T>(Page page, string name) => (T)page.FindName(name);

    static Storyboard Flip(Page page) => (Storyboard)Named<FrameworkElement>(page, "LayoutRoot").Resources["Animation"];

    [Fact]
    public void StartTurnsTheInitParamIntoPages()
    {
        Assert.Equal(new[]
        {
            "Your scripts\r\ninside\r\nMitsu Flipbook Control\r\n",
            "Disk space (GB) (x: Drive) (y: GB) [Column Used: C:=120, D:=300] [Column Free: C:=80, D:=200]",
            "Processes by company [Pie Processes: Microsoft=60, Other=40]",
            "Memory by process (MB) [Bar Working set: pwsh=220, dotnet=140]",
        }, Start(Charts).VisifirePages.Select(p => p.ToString()));
        Assert.Null(Start("@PowerShellCode@").VisifirePages);
        Assert.Equal("no charts", Assert.Single(Start("no charts").VisifirePages).ToString());
    }

    [Fact]
    public void ChartsSkipEmptyPartsAndGiveEachValueOfOneSeriesItsPartsLabel()
    {
        var page = Start("§\r\n\r\n§Oneµµ£Lineµ£Lµ£aµbµ£1¤2µ3µ");
        // Page 0 is the fixed cover text, so the one chart sits at index 1.
        Assert.Equal("One [Line L: a=1, a=2, b=3]", page.VisifirePages[1].ToString());
        Assert.Equal(2, page.VisifirePages.Count);
    }

    [Fact]
    public void ClicksOnPagesAndPreviousTurnSheets()
    {
        var page = Start(Charts);
        var book = Named<UCBook>(page, "book");
        page.VisifirePages[0].LeftClick();
        page.VisifirePages[2].LeftClick();
        Assert.Equal(2, book.CurrentSheetIndex);
        page.VisifirePages[3].LeftClick();
        Assert.Equal(1, book.CurrentSheetIndex);
        Named<Button>(page, "Previous").LeftClick();
        Assert.Equal(0, book.CurrentSheetIndex);
    }

    [Fact]
    public void RotateTurnsToTheCodeBoxAndBack()
    {
        var page = Start(Charts);
        var code = Named<TextBox>(page, "txtPoshCode");
        // The box starts disabled and hidden, so the assert proves that Rotate itself shows and
        // enables it.
        code.IsEnabled = false;
        code.Visibility = Visibility.Collapsed;
        Named<Button>(page, "btnRotate").LeftClick();
        Assert.True(code.IsEnabled && code.Visibility == Visibility.Visible);
        Assert.Same(code, FocusManager.GetFocusedElement());
        Assert.False(Flip(page).AutoReverse);
        Assert.Equal(ClockState.Active, Flip(page).GetCurrentState());
        Named<Button>(page, "btnRotate").LeftClick();
        // The stub storyboard keeps the last Seek, so this shows the second click seeks to the end
        // and reverses.
        Assert.True(Flip(page).AutoReverse);
        var lastFrame = ((DoubleAnimationUsingKeyFrames)Flip(page).Children[0]).KeyFrames.Last().KeyTime.TimeSpan;
        Assert.Equal(lastFrame, Flip(page).GetCurrentTime());
    }

    [Fact]
    public void FullScreenSizesTheBookFromTheHost()
    {
        var page = Start(Charts);
        Named<Button>(page, "btnFullScreen").LeftClick();
        Assert.True(Application.Current.Host.Content.IsFullScreen);
        Assert.Equal(900, Named<UCBook>(page, "book").Width);
        Assert.Equal(600, Named<FrameworkElement>(page, "front").Height);
    }

    [Fact]
    public void ExecuteTurnsTheServicesAnswerIntoPages()
    {
        // Port 0 lets the system pick a free port, which is released for the service to bind
        // later.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        var source = new Uri($"http://127.0.0.1:{port}/ClientBin/SLWCFFlipBook.xap");
        // The completion then runs on a pool thread, not on a context that the blocked test thread
        // would never pump.
        SynchronizationContext.SetSynchronizationContext(null);
        var unanswered = Start("@PowerShellCode@", source);
        // Nothing listens yet, so the call fails and its one page carries the error, which names
        // the address.
        Named<Button>(unanswered, "btnExecute").LeftClick();
        Assert.True(SpinWait.SpinUntil(() => unanswered.VisifirePages != null, 60000));
        Assert.Contains("127.0.0.1", Assert.Single(unanswered.VisifirePages).ToString());
        // With --no-build the stub service must be built beforehand.
        using var service = Process.Start("dotnet", $"run --no-build --project ../../../../stubs/PowerShellService --urls http://127.0.0.1:{port}");
        try
        {
            Assert.True(SpinWait.SpinUntil(() =>
            {
                try { new TcpClient("127.0.0.1", port).Dispose(); return true; }
                catch (SocketException) { Thread.Sleep(200); return false; }
            }, 60000));
            var page = Start("@PowerShellCode@", source);
            Named<Button>(page, "btnRotate").LeftClick();
            // PowerShell expands $(1+1) in the double-quoted string, giving the x=2 expected
            // below.
            Named<TextBox>(page, "txtPoshCode").Text = "\"Tµµ£ColumnµColumnµ£AµBµ£xµyµ£$(1+1)¤3µ4¤5µ£§Pµµ£Pieµ£Sµ£uµvµ£6µ7µ£\"";
            Named<Button>(page, "btnExecute").LeftClick();
            // Execute turns back to the book before any answer arrives.
            Assert.True(Flip(page).AutoReverse);
            // Three pages means the cover plus two charts.
            Assert.True(SpinWait.SpinUntil(() => page.VisifirePages?.Count == 3, 60000));
            Assert.Equal(new[] { "T [Column A: x=2, y=3] [Column B: x=4, y=5]", "P [Pie S: u=6, v=7]" },
                page.VisifirePages.Skip(1).Select(p => p.ToString()));
        }
        finally
        {
            // With true the whole tree is killed, since dotnet run starts the service as a child
            // process.
            service.Kill(true);
        }
    }
}
