namespace SLWCFFlipBook.PoshboardWCFRef {
    using System;
    using System.ServiceModel;
    using System.Windows;
    
    [ServiceContract(ConfigurationName="PoshboardWCFRef.IService1")]
    public interface IService1 {
        
        /// <summary>
        /// With AsyncPattern the Begin/End pair below is one operation, ExecutePowerShellCode, and
        /// the Action and ReplyAction must match the service's.
        /// </summary>
        [OperationContract(AsyncPattern=true, Action="http://tempuri.org/IService1/ExecutePowerShellCode", ReplyAction="http://tempuri.org/IService1/ExecutePowerShellCodeResponse")]
        IAsyncResult BeginExecutePowerShellCode(string code, AsyncCallback callback, object asyncState);
        
        string EndExecutePowerShellCode(IAsyncResult result);
    }
    
    public partial class Service1Client : ClientBase<IService1>, IService1 {
        
        /// <remarks>The service sits at ../Service1.svc beside the folder that the app was loaded from.</remarks>
        public Service1Client() : 
                base(new BasicHttpBinding(), new EndpointAddress(new Uri(Application.Current.Host.Source, "../Service1.svc"))) {
        }
        
        public event EventHandler<ExecutePowerShellCodeCompletedEventArgs> ExecutePowerShellCodeCompleted;
        
        IAsyncResult IService1.BeginExecutePowerShellCode(string code, AsyncCallback callback, object asyncState) {
            return base.Channel.BeginExecutePowerShellCode(code, callback, asyncState);
        }
        
        string IService1.EndExecutePowerShellCode(IAsyncResult result) {
            return base.Channel.EndExecutePowerShellCode(result);
        }
        
        public void ExecutePowerShellCodeAsync(string code) {
            // The completion runs through the synchronization context current at this call, or on
            // a pool thread when there is none.
            base.InvokeAsync(
                (inValues, callback, asyncState) => ((IService1)this).BeginExecutePowerShellCode((string)inValues[0], callback, asyncState),
                new object[] { code },
                result => new object[] { ((IService1)this).EndExecutePowerShellCode(result) },
                state => {
                    var e = (InvokeAsyncCompletedEventArgs)state;
                    // This is raised when the call fails too, with Error set; with no subscriber
                    // the answer is dropped.
                    ExecutePowerShellCodeCompleted?.Invoke(this, new ExecutePowerShellCodeCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
                },
                null);
        }
    }
}
