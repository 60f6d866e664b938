// What Silverlight's build generates from Page.xaml: the fields of its named elements and InitializeComponent.
namespace SLWCFFlipBook {
    
    public partial class Page : System.Windows.Controls.UserControl {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        internal System.Windows.Controls.Canvas screens;
        internal System.Windows.Controls.Grid back;
        internal System.Windows.Controls.TextBox txtPoshCode;
        internal System.Windows.Controls.Grid front;
        internal SLMitsuControls.UCBook book;
        internal System.Windows.Controls.Button Previous;
        internal System.Windows.Controls.Button btnRotate;
        internal System.Windows.Controls.Button btnFullScreen;
        internal System.Windows.Controls.Button btnExecute;
        
        private bool _contentLoaded;
        
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/SLWCFFlipBook;component/Page.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.screens = ((System.Windows.Controls.Canvas)(this.FindName("screens")));
            this.back = ((System.Windows.Controls.Grid)(this.FindName("back")));
            this.txtPoshCode = ((System.Windows.Controls.TextBox)(this.FindName("txtPoshCode")));
            this.front = ((System.Windows.Controls.Grid)(this.FindName("front")));
            this.book = ((SLMitsuControls.UCBook)(this.FindName("book")));
            this.Previous = ((System.Windows.Controls.Button)(this.FindName("Previous")));
            this.btnRotate = ((System.Windows.Controls.Button)(this.FindName("btnRotate")));
            this.btnFullScreen = ((System.Windows.Controls.Button)(this.FindName("btnFullScreen")));
            this.btnExecute = ((System.Windows.Controls.Button)(this.FindName("btnExecute")));
        }
    }
}
