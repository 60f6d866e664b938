// Stand-in for the app's WCF service, a server that can't be had here: it answers Service1Client's SOAP 1.1 call
// ExecutePowerShellCode at /Service1.svc by running the code with PowerShell and sending back what it writes as text
// (Out-String), or the error message of code that fails. Start it with --urls.
using System.Management.Automation;
using System.Xml.Linq;

XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/", contract = "http://tempuri.org/";
var app = WebApplication.Create(args);
app.MapPost("/Service1.svc", async (HttpRequest request) =>
{
    var call = await XDocument.LoadAsync(request.Body, LoadOptions.None, default);
    string answer;
    using (var powerShell = PowerShell.Create())
    {
        try
        {
            answer = string.Concat(powerShell.AddScript((string)call.Descendants(contract + "code").Single())
                .AddCommand("Out-String").Invoke()) + string.Join("\n", powerShell.Streams.Error);
        }
        catch (RuntimeException e)
        {
            answer = e.Message;
        }
    }
    return Results.Text(new XElement(soap + "Envelope", new XElement(soap + "Body",
        new XElement(contract + "ExecutePowerShellCodeResponse", new XElement(contract + "ExecutePowerShellCodeResult", answer)))).ToString(),
        "text/xml; charset=utf-8");
});
app.Run();
