using System.Collections.Generic;
using Xunit;

// Administration screens: the licence page, users and roles, settings and taxes, logs, update notice, backup and restore.
public class AdminTests
{
    const string P = "ctl00$Content$uc_test$";
    readonly Site site = new Site();

    public AdminTests()
    {
        site.Login("admin", "admin");
    }

    static string Html(Dictionary<string, object> result) => (string)result["html"];

    [Fact]
    public void The_licence_page_shows_the_machine_id_and_the_licensing_server_refuses()
    {
        site.Get("/pages/contact_us.aspx");
        Assert.Contains("support@contact.example", site.Html);
        Assert.Matches("ASPxLabel2\" style=\"display:inline-block;\">\\s*mohaseb-", site.Html);
        Assert.Contains("<button type=\"button\" class=\"btn btn-primary\" data-postback=\"\">طلب تفعيل</button>", site.Html);
        Assert.DoesNotContain("ASPxButton2\" style=\"display:none", site.Html);

        Assert.Contains("*لم يتم تسجيل الطلب*", Html(site.Callback(P + "ASPxCallbackPanel1", "1", P + "cus_name_add", "مؤسسة تجربة", P + "cus_gsm_add", "0500000000")));
        Assert.Contains("*تواصل مع فريق البرنامج لتجديد الإشتراك*", Html(site.Callback(P + "ASPxCallbackPanel1", "2")));
        Assert.Equal("0", Site.Db().excute_query("select count(*) from hd_valid"));
    }
}
