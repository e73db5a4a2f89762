/*
 * A user control holding one form layout; its page load does nothing.
 */
namespace MohasebWA {
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using DevExpress.Web;

	public class userControls_invoice : System.Web.UI.UserControl {
		protected ASPxFormLayout ASPxFormLayout1;
		protected void Page_Load(object sender, EventArgs e) {

		}
	}
}
