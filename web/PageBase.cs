/*
 * Base class for web pages: it applies a theme and, when constructed with a page id, loads the
 * signed-in user's privileges for that page into four flags before the page's controls are built.
 * VerifyPermission and get_priv_list2 both query the page, privilege and role tables through the
 * helper returned by define_db, which builds its connection string from configuration. The
 * remaining helpers send the browser to the login page with the current URL as the return address.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DB;
using System.Data;
using Microsoft.AspNet.Identity;

public class PageBase : System.Web.UI.Page
{   
    /// <summary>
    /// The flags start false and are only ever set to true by VerifyPermission; derived pages read
    /// them to decide what to allow.
    /// </summary>
    protected bool pageView;
    protected bool pageAdd;
    protected bool pageEdit;
    protected bool pageDelete;

    private void Page_PreInit(object sender, EventArgs e) {
    }

    public PageBase()
	{
        Theme = "MyDefault";
    }

    public PageBase(int page_id) : this() {
        // Running the check in PreInit means it happens once the request's user and session exist,
        // before any controls are created.
        PreInit += (sender, e) => VerifyPermission(page_id);
    }
    public  void VerifyPermission(int page_id)
    {
        
        Session.Timeout = 1440;
        string user_id = User.Identity.GetUserId();

        // An empty or missing user id clears the flags; the parse below then fails, so the method
        // returns.
        if (user_id == null || user_id.Length == 0)
        {
            pageView = false;
            pageAdd = false;
            pageEdit = false;
            pageDelete = false;
        }

        long user_no;
        // A non-numeric id returns without changing the flags, and only the parsed number is
        // placed into the SQL.
        if (!long.TryParse(user_id, out user_no))
        {
            return;
        }

        string sql_grid = string.Format(@"select c.id,c.name
        from page_group a, pages b, privileges c, page_privilege d, users f, role_privilege e
        where a.id = b.p_g_id and d.priv_id = c.id and d.page_id = b.id
        and e.page_priv_id = d.id and  e.role_id = f.role_id
        and f.id = {0}
        and b.id = {1}", user_no, page_id);

        fun Fun = define_db();
        DataTable Grid = Fun.Get_Data(sql_grid);
        if (Grid == null)
        {
            return;
        }
        foreach (DataRow dr in Grid.Rows)
        {
            // Privilege id 1 sets view, 2 add, 3 edit and 4 delete; any other id is ignored.
            if (int.Parse(dr["id"].ToString()) == 1) { pageView = true; }
            else if (int.Parse(dr["id"].ToString()) == 2) { pageAdd = true; }
            else if (int.Parse(dr["id"].ToString()) == 3) {pageEdit = true;}
            else if (int.Parse(dr["id"].ToString()) == 4) { pageDelete = true;}
        }
    }
   

    public fun define_db() {
        fun Fun = new fun();
        Fun.conn_string = System.Configuration.ConfigurationManager.ConnectionStrings["connectionString"].ConnectionString;
        // Removing "Dsn=" here keeps the prefix from being doubled below: "Dsn=X" becomes "Dsn=X;"
        // followed by the db_login setting.
        string con2 = System.Configuration.ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString.Replace("Dsn=", "");

        #region ver odbc
        Fun.conn_string = "Dsn=" + con2 + ";" + System.Configuration.ConfigurationManager.AppSettings["db_login"];
        #endregion
        return Fun;
    }

    public void reset_sessions_info()
    {
        // If any one of the four session keys is missing, the user is sent to login with the
        // current absolute URL encoded as the return target.
        if (Session["comp_id"] == null || Session["br_id"] == null || Session["user_id"] == null || Session["session_id"] == null)
        {
            Response.Redirect("/Account/Login.aspx?url=" + Server.UrlEncode(Request.Url.AbsoluteUri));
        }

    }


    public DataTable get_priv_list2()
    {
        if (Session["user_id"] == null)
        {
            return null;
        }
        string id = Session["user_id"].ToString();

        long user_no;
        if (!long.TryParse(id, out user_no))
        {
            return null;
        }

        // Lists every page/privilege pair, then removes the pairs the user's role grants, leaving
        // only the pairs this user lacks.
        string sql_grid = string.Format(@"select distinct
		b.id,c.id c_id
		from pages b, privileges c, page_privilege d
		where  d.priv_id = c.id and d.page_id = b.id
		except
select distinct b.id,c.id c_id 
        from page_group a, pages b, privileges c, page_privilege d, users f, role_privilege e
        where a.id = b.p_g_id and d.priv_id = c.id and d.page_id = b.id
        and e.page_priv_id = d.id and  e.role_id = f.role_id
        and f.id = {0}

        ", user_no);

        fun Fun = define_db();
        DataTable Grid = Fun.Get_Data(sql_grid);
        return Grid;
    }
    public void re_login() {
        // This path is relative, so it resolves against the current page's folder, while
        // reset_sessions_info uses a path from the site root.
        Response.Redirect("../Account/Login.aspx?url=" + Server.UrlEncode(Request.Url.AbsoluteUri));
    }
}
