/*
 * Runs the user-settings page. On first load it checks the Users permission and, when pageAdd is
 * false, redirects to the login page with a return URL. It then picks or hides tabs from session
 * values and fills the tab badges with counts for the session's company. Two helpers load the
 * comp_branch, roles and users controls into tabs 0 to 2, either the chosen tab alone with the
 * others emptied, or all of them.
 */
using DevExpress.Web;
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class userControls_user_setting : mohaseb.ControlBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            VerifyPermission(Permissions.Users);//22	استخدامي
            if (!pageAdd)
            {
                // The current absolute URL is encoded so that it travels as a single url query
                // value.
                Response.Redirect("../Account/Login.aspx?url=" + Server.UrlEncode(Request.Url.AbsoluteUri)); 
            }

            // role_tab_active is a one-shot flag: it selects tab 1 once and is cleared, so later
            // first loads open on the default tab.
            if (Session["role_tab_active"] != null)
            {
                ASPxPageControl1.ActiveTabIndex = 1;
                Session["role_tab_active"] = null;
            }


            // A session user_id other than "0" hides tab 1.
            if (ASPxPageControl1.TabPages.Count > 0 && Session["user_id"] != null && !Session["user_id"].ToString().Equals("0"))
            {
                ASPxPageControl1.TabPages[1].Visible = false;
            }

            if (ASPxPageControl1.TabPages.Count > 2)
            {
                DB.fun a =  mohaseb.ControlBase.define_db();
                long comp_id_value;
                // Parsing to long means only a number reaches the SQL text; otherwise the literal
                // NULL is used, and comparisons with NULL match no rows, so the badges show 0.
                string comp_id = long.TryParse(Session["comp_id"]?.ToString(), out comp_id_value) ? comp_id_value.ToString() : "NULL";
                ASPxPageControl1.TabPages[0].Badge.Text = a.excute_query("select count(*) from users where br_id in(select b.id from branches b where b.comp_id= " + comp_id + ")");
                ASPxPageControl1.TabPages[1].Badge.Text = a.excute_query("select count(*) from roles where comp_id=" + comp_id);
                // Shows the company count and the branch count joined by a hyphen.
                ASPxPageControl1.TabPages[2].Badge.Text = a.excute_query("select count(*) from companies where id=" + comp_id) + "-" + a.excute_query("select count(*) from branches where comp_id=" + comp_id);
            }
        }
    }
    private void load_user_controls(int tab_index)
    {
        // Sized to the tab count but filled for indexes 0 to 2 only.
        String[] folder = new string[ASPxPageControl1.TabPages.Count];
        folder[0] = "~/userControls/comp_branch.ascx";
        folder[1] = "~/userControls/roles.ascx";
        folder[2] = "~/userControls/users.ascx";
       
        for (int i = 0; i < ASPxPageControl1.TabPages.Count; i++)
        {
            // Only the chosen tab receives a freshly loaded control, and every other tab is
            // emptied.
            if (i == tab_index)
            {
                System.Web.UI.Control x1 = this.LoadControl(folder[i]);

                ASPxPageControl1.TabPages[i].Controls.Clear();
                ASPxPageControl1.TabPages[i].Controls.Add(x1);
            }
            else
            {
                ASPxPageControl1.TabPages[i].Controls.Clear();
            }
        }
    }

    private void load_user_controls()
    {
        String[] folder = new string[ASPxPageControl1.TabPages.Count];
        folder[0] = "~/userControls/comp_branch.ascx";
        folder[1] = "~/userControls/roles.ascx";
        folder[2] = "~/userControls/users.ascx";
        

        for (int i = 0; i < ASPxPageControl1.TabPages.Count; i++)
        {

            System.Web.UI.Control x1 = this.LoadControl(folder[i]);
            
            ASPxPageControl1.TabPages[i].Controls.Clear();
            ASPxPageControl1.TabPages[i].Controls.Add(x1);

        }
    }

    protected void ASPxPageControl1_ActiveTabChanging1(object source, TabControlCancelEventArgs e)
    {
    }
}
