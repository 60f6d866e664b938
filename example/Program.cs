// Plays the plug-in's part for the app on a console: hands it the text of the file named on the command line as its
// PoshCharts init param, prints the open book's pages when they change, and takes a line of input at a time: a button's
// x:Name clicks it, left or right clicks that page, any other line is typed into the focused text box.
using System.Collections.Concurrent;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SLMitsuControls;
using SLWCFFlipBook;

var uiThread = new HostContext();
SynchronizationContext.SetSynchronizationContext(uiThread);
var app = new App();
app.Host.Source = new Uri("http://localhost:5080/ClientBin/SLWCFFlipBook.xap");
app.Host.Content.ActualWidth = 1280;
app.Host.Content.ActualHeight = 800;
app.Start(new Dictionary<string, string> { ["PoshCharts"] = args.Length > 0 ? File.ReadAllText(args[0]) : "@PowerShellCode@" });
var page = (Page)app.RootVisual;
var book = (UCBook)page.FindName("book");
bool inputEnded = false;
string shown = null;
new Thread(() =>
{
    for (string line; (line = Console.ReadLine()) != null;)
    {
        var input = line;
        uiThread.Post(_ => Type(input), null);
    }
    uiThread.Post(_ => inputEnded = true, null);
}).Start();
do
{
    if (uiThread.Work.TryTake(out var work, 100)) work();
    var pages = $"left: {PageAt(2 * book.CurrentSheetIndex - 1)}\nright: {PageAt(2 * book.CurrentSheetIndex)}";
    if (pages != shown) Console.WriteLine(shown = pages);
} while (!inputEnded || uiThread.Pending > 0 || uiThread.Work.Count > 0);

UIElement PageAt(int index) => index >= 0 && index < (page.VisifirePages?.Count ?? 0) ? (UIElement)page.GetItem(index) : null;

void Type(string line)
{
    if (line is "left" or "right") PageAt(2 * book.CurrentSheetIndex - (line == "left" ? 1 : 0))?.LeftClick();
    else if (page.FindName(line) is Button button) button.LeftClick();
    else if (FocusManager.GetFocusedElement() is TextBox box) box.Text += line + "\n";
}

/// <summary>The plug-in's UI thread: runs what is posted to it, and counts the calls still on their way.</summary>
class HostContext : SynchronizationContext
{
    public readonly BlockingCollection<Action> Work = new BlockingCollection<Action>();
    public int Pending;
    public override void Post(SendOrPostCallback callback, object state) => Work.Add(() => callback(state));
    public override void OperationStarted() => Interlocked.Increment(ref Pending);
    public override void OperationCompleted() => Interlocked.Decrement(ref Pending);
}
