/*
 * Sets up application-wide hooks: DevExpress callback errors and script bundles at startup, a long
 * session timeout per session, and, before each handler runs, an ODBC-style connection string used
 * to look up a default theme setting.
 */
using DB;
using DevExpress.Web;
using System;
using System.CodeDom;
using System.Configuration;
using System.Web;
using System.Web.Optimization;
using System.Web.Routing;


namespace Mohaseb
{
    public class Global : System.Web.HttpApplication
    {
        private void Application_Start(object sender, EventArgs e)
        {
            // Sends errors raised during DevExpress control callbacks to the same
            // Application_Error handler used for ordinary request errors.
            DevExpress.Web.ASPxWebControl.CallbackError += new EventHandler(Application_Error);
            BundleConfig.RegisterBundles(BundleTable.Bundles);
        }

        private void Application_End(object sender, EventArgs e)
        {
        }

        private void Application_Error(object sender, EventArgs e)
        {
            
        }

        private void Session_Start(object sender, EventArgs e)
        {
            Session["session_id"] = Session.SessionID;
            // Session.Timeout is in minutes, so 1440 keeps an idle session alive for 24 hours.
            Session.Timeout = 1440;
        }

        private void Session_End(object sender, EventArgs e)
        {
        }

        protected void Application_PreRequestHandlerExecute(object sender, EventArgs e)
        {
            DB.fun fn = new DB.fun();
            fn.conn_string = ConfigurationManager.ConnectionStrings["connectionString"].ConnectionString;
            // Strips the "Dsn=" prefix so the string can be rebuilt with the db_login settings
            // appended, e.g. "Dsn=acc" becomes "Dsn=acc;" plus db_login.
            String dsn = ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString.Replace("Dsn=", "");
            fn.conn_string = "Dsn=" + dsn + ";" + ConfigurationManager.AppSettings["db_login"];
            String default_theme = fn.get_sys_conf("23");
            // Falls back to the DevEx theme when system setting "23" returns null.
            if (default_theme == null)
                default_theme = "DevEx";

        }

        protected System.Web.Profile.DefaultProfile Profile
        {
            get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
        }
    }
}
