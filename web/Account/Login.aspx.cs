/*
 * Looks up one active user whose name and password match, builds a non-persistent Identity sign-in
 * from that row, fills the session, then redirects to a same-host return address or to the units
 * page.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using Microsoft.AspNet.Identity.Owin;
using Microsoft.Owin.Security;
using Mohaseb;

// Signs a user of the users table in: the Identity cookie carries users.id, the session the user's company and branch.
public class Account_Login : System.Web.UI.Page
{
    protected TextBox user_name;
    protected TextBox password;
    protected Label error_;

    protected void btn_login_Click(object sender, EventArgs e)
    {
        DB.fun fun = mohaseb.ControlBase.define_db();
        // The password is checked inside the query: crypt gets the typed text with the stored pwd
        // as its second argument, and its result must equal pwd.
        DataTable dt = fun.Get_Data(string.Format("select id,name,comp_id,br_id from users where is_active=1 and name={0} and pwd=crypt({1},pwd)",
            fun.CastStrin(user_name.Text), fun.CastStrin(password.Text)));
        if (dt == null || dt.Rows.Count == 0)
        {
            error_.Text = "اسم المستخدم أو كلمة المرور غير صحيحة";
            return;
        }

        DataRow user_row = dt.Rows[0];
        ApplicationUser user = new ApplicationUser { Id = user_row["id"].ToString(), UserName = user_row["name"].ToString() };
        ApplicationUserManager manager = ApplicationUserManager.Create(new IdentityFactoryOptions<ApplicationUserManager>(), Context.GetOwinContext());
        Context.GetOwinContext().Authentication.SignIn(new AuthenticationProperties { IsPersistent = false }, user.GenerateUserIdentity(manager));
        Session["user_id"] = user_row["id"].ToString();
        Session["comp_id"] = user_row["comp_id"].ToString();
        Session["br_id"] = user_row["br_id"].ToString();

        Uri url;
        string return_url = Request.QueryString["url"];
        // Only an absolute address with this request's host and port is followed, so a missing url
        // or one naming another host ends on units.aspx.
        bool local = Uri.TryCreate(return_url, UriKind.Absolute, out url) && url.Authority == Request.Url.Authority;
        Response.Redirect(local ? return_url : "~/pages/units.aspx");
    }
}
