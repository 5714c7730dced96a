namespace TorleTia.CompanySite.Web {
    using System;
    using System.Collections;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.Security;
    using System.Diagnostics;
    
    /// <summary>
    ///	TorleTia.CompanySite.Web 命名空间中的全局类。
    /// </summary>
    public class Global : System.Web.HttpApplication {
        
        /// <summary>
        /// Wires the designer handlers. The body is empty here, so the constructor does nothing
        /// more.
        /// </summary>
        public Global() {
            InitializeComponent ();
        }
        
        protected void Application_Start(Object sender, EventArgs e) {
        
        }
        
        protected void Session_Start(Object sender, EventArgs e) {
        
        }
        
        protected void Session_End(Object sender, EventArgs e) {
        
        }
        
        protected void Application_BeginRequest(Object sender, EventArgs e) {
        
        }
        
        protected void Application_EndRequest(Object sender, EventArgs e) {
        
        }
        
        protected void Application_AuthenticateRequest(Object sender, EventArgs e) {
        
        }
        
        protected void Application_Error(Object sender, EventArgs e) {
            String err = "<link rel=\"stylesheet\" href=\"/Styles.CSS\">";
            // The requested URL comes from the client, so it is HTML-encoded before being echoed
            // into the error page.
            err = err + "<h1>Application Error</h1><hr/>" + "An unexpected error has occurred in this Application. " + "The system administrators have been notified. " + "Please feel free to contact us with the information surrounding this error." + "<br/>" + "The error occurred in: " + HttpUtility.HtmlEncode (Request.Url.ToString ());
            Response.Write (err);
            
            try {
                // Creating an event source needs rights the web process may not have. The
                // SecurityException is swallowed so the error page above is still sent.
                if (!EventLog.SourceExists ("portal.example")) {
                    EventLog.CreateEventSource ("portal.example", "Application");
                }
                // Logging to the event log requires special permissions. Typically, Web applications now log
                // to SQL, but this would be how to log the error to the event log if you want to use it (and
                // have the appropriate permissions); without them the error is not logged.
                EventLog.WriteEntry ("portal.example", Server.GetLastError ().Message, EventLogEntryType.Error);
            }
            catch (System.Security.SecurityException) {
            }
            // Clearing the error keeps ASP.NET from replacing the page written above with its own
            // error output.
            Server.ClearError ();
        }
        
        protected void Application_End(Object sender, EventArgs e) {
        
        }
        
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
		}
		#endregion
	}
}
