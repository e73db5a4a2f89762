/*
 * Checks sign-in through a fresh Site per test, so each test starts with no cookies. An
 * unauthenticated page request lands on the login page with a url query, and a correct login
 * returns to that page. A wrong password leaves the session signed out, and the master's log-out
 * postback ends it.
 */
using System.Net;
using Xunit;

// Account/Login.aspx and the masters' log-out, with the page and control permission checks behind them.
public class SignInTests
{
    [Fact]
    public void A_page_opened_without_signing_in_goes_to_the_login_page_and_back_after_it()
    {
        Site site = new Site();
        site.Get("/pages/units.aspx");
        Assert.StartsWith("/Account/Login.aspx?url=", site.Path);

        // Posting to Path keeps the url query that the redirect added, which the next assertion
        // relies on.
        site.Post(site.Path, "user_name", "admin", "password", "admin", "btn_login", "دخول");
        Assert.Equal("/pages/units.aspx", site.Path);
        Assert.Contains("وحدات القياس", site.Html);
    }

    [Fact]
    public void A_wrong_password_stays_on_the_login_page_with_a_message()
    {
        Site site = new Site();
        site.Login("admin", "not-the-password", "/pages/units.aspx");
        Assert.StartsWith("/Account/Login.aspx", site.Path);
        Assert.Contains("اسم المستخدم أو كلمة المرور غير صحيحة", site.Html);

        site.Get("/pages/units.aspx");
        Assert.StartsWith("/Account/Login.aspx", site.Path);
    }

    [Fact]
    public void Logging_out_through_the_master_signs_out()
    {
        Site site = new Site();
        site.Login("admin", "admin");
        Assert.Equal("/pages/units.aspx", site.Path);

        // The log-out link's postback. Post sends it over the hidden fields of the units page last
        // read into Html.
        site.Post(site.Path, "__EVENTTARGET", "ctl00$HeadLoginView$HeadLoginStatus$ctl00", "__EVENTARGUMENT", "");
        Assert.StartsWith("/Account/Login.aspx", site.Path);
        site.Get("/pages/units.aspx");
        Assert.StartsWith("/Account/Login.aspx", site.Path);
    }
}
