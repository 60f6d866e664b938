using System.Windows;

namespace SLWCFFlipBook
{
    public class App : Application
    {
        public App()
        {
            Startup += Application_Startup;
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // Throws when the host passes no PoshCharts init param.
            RootVisual = new Page(e.InitParams["PoshCharts"]);
        }
    }
}
