/*
 * Code-behind for a user control whose Page_Load is empty, so it adds no server-side behavior.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using DevExpress.Web;

public partial class userControls_fab1 : mohaseb.ControlBase
{
  
    protected void Page_Load(object sender, EventArgs e)
    {
      
    }
}
