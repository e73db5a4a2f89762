/*
 * Signs in as admin for each test, since xUnit builds a new instance per test, and drives the
 * administration pages through gets, posts, callbacks and uploads. Outcomes are checked both in
 * the database through Sql and in the returned HTML. Where a change must affect another user, a
 * fresh Site session signs in as that user, which shows whether sign-in and screen privileges
 * follow the stored rows. The settings test restores the values it read first; other tests leave
 * their uniquely named rows behind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xunit;

// Administration screens: the licence page, users, roles and privileges, companies and branches, settings and taxes,
// logs, the update notice, backup and restore.
public class AdminTests
{
    const string P = "ctl00$Content$uc_test$";
    readonly Site site = new Site();

    public AdminTests()
    {
        site.Login("admin", "admin");
    }

    /// <summary>
    /// Unlike the chart tests' helper, this one fails with a cast or key error when no html comes
    /// back.
    /// </summary>
    static string Html(Dictionary<string, object> result) => (string)result["html"];
    /// <summary>
    /// Appends six hex characters from a GUID, so repeated runs never clash on names.
    /// </summary>
    static string Unique(string name) => name + " " + Guid.NewGuid().ToString("N").Substring(0, 6);
    static string Sql(string query) => Site.Db().excute_query(query);

    [Fact]
    public void The_licence_page_shows_the_machine_id_and_the_licensing_server_refuses()
    {
        site.Get("/pages/contact_us.aspx");
        Assert.Contains("support@contact.example", site.Html);
        // The machine id label shows a fixed prefix followed by the machine's id.
        Assert.Matches("ASPxLabel2\" style=\"display:inline-block;\">\\s*mohaseb-", site.Html);
        Assert.Contains("<button type=\"button\" class=\"btn btn-primary\" data-postback=\"\">طلب تفعيل</button>", site.Html);
        // The second button is shown rather than hidden with display:none.
        Assert.DoesNotContain("ASPxButton2\" style=\"display:none", site.Html);

        // Both callbacks come back with refusal messages, and no row reaches hd_valid.
        Assert.Contains("*لم يتم تسجيل الطلب*", Html(site.Callback(P + "ASPxCallbackPanel1", "1", P + "cus_name_add", "مؤسسة تجربة", P + "cus_gsm_add", "0500000000")));
        Assert.Contains("*تواصل مع فريق البرنامج لتجديد الإشتراك*", Html(site.Callback(P + "ASPxCallbackPanel1", "2")));
        Assert.Equal("0", Sql("select count(*) from hd_valid"));
    }

    [Fact]
    public void A_user_added_on_the_users_tab_signs_in_and_a_nameless_or_inactive_one_does_not()
    {
        const string Grid = P + "users$grid";
        site.Get("/pages/users.aspx");
        // An insert with an empty name is refused with the name-required message.
        Assert.Contains("أدخل اسم المستخدم", Html(site.Callback(Grid, "insert:{\"name\":\"\",\"pwd\":\"x\",\"role_id\":0,\"comp_id\":1,\"br_id\":1}")));

        string name = Unique("user");
        site.Callback(Grid, "insert:{\"name\":\"" + name + "\",\"pwd\":\"p4ss\",\"role_id\":0,\"comp_id\":1,\"br_id\":2,\"is_active\":true,\"all_br\":false}");
        // concat_ws shows the booleans stored as 1 and 0, so is_active true gives 1 and all_br
        // false gives 0.
        Assert.Equal("0,1,2,1,0", Sql("select concat_ws(',', role_id, comp_id, br_id, is_active, all_br) from users where name='" + name + "'"));
        Site user = new Site();
        // A separate Site has its own session, so this signs in as the new user without affecting
        // the admin session.
        user.Login(name, "p4ss", "/pages/units.aspx");
        Assert.Equal("/pages/units.aspx", user.Path);

        // an edit with the password left empty keeps it; an inactive user cannot sign in
        string id = Sql("select id from users where name='" + name + "'");
        // The update sends an empty pwd and deactivates the user.
        site.Callback(Grid, "update:{\"keys\":{\"id\":" + id + "},\"values\":{\"name\":\"" + name + "\",\"pwd\":\"\",\"role_id\":0,\"comp_id\":1,\"br_id\":2,\"is_active\":false,\"all_br\":false}}");
        // crypt with the stored hash as its salt gives back the same hash only for the right
        // password, so this shows 'p4ss' is still stored.
        Assert.Equal("1", Sql("select count(*) from users where id=" + id + " and is_active=0 and pwd=crypt('p4ss',pwd)"));
        user = new Site();
        user.Login(name, "p4ss", "/pages/units.aspx");
        // The inactive user ends up on the login page.
        Assert.StartsWith("/Account/Login.aspx", user.Path);

        site.Get("/Scripts/_Test.aspx");
        Assert.Contains("<td>admin</td><td></td><td>مدير النظام</td><td>شركة محاسب</td><td>الفرع الرئيسي</td>", site.Html);
    }

    [Fact]
    public void A_company_and_its_branch_are_added_and_the_users_branch_list_follows_the_company()
    {
        site.Get("/pages/users.aspx");
        // A company without a name is refused with the validation message.
        Assert.Contains("أدخل اسم الشركة", Html(site.Callback(P + "comp_branch$ASPxGridView1", "insert:{\"name\":\"\"}")));
        string company = Unique("شركة");
        site.Callback(P + "comp_branch$ASPxGridView1", "insert:{\"name\":\"" + company + "\",\"gsm\":\"0112223333\",\"address\":\"جدة\",\"tax_no\":\"310000000000003\"}");
        string compId = Sql("select id from companies where name='" + company + "'");
        string branch = Unique("فرع");
        site.Callback(P + "comp_branch$ASPxGridView2", "insert:{\"name\":\"" + branch + "\",\"comp_id\":" + compId + ",\"is_active\":true}");
        Assert.Equal("1", Sql("select is_active from branches where name='" + branch + "' and comp_id=" + compId));

        // the branch editor of a user row is filled for the chosen company (the combo's callback)
        string html = Html(site.Callback(P + "users$grid", "editor:{\"field\":\"br_id\",\"keys\":null,\"value\":null,\"param\":\"" + compId + "\"}"));
        Assert.Contains(">" + branch + "</option>", html);
        // The main branch of company 1 is absent from the list.
        Assert.DoesNotContain("الفرع الرئيسي", html);
    }

    // a role with the units screen's view privilege, and its add privilege switched on or off through the roles tab
    [Fact]
    public void A_role_added_in_the_popup_gets_privileges_that_decide_what_its_users_may_do()
    {
        string role = Unique("أمين مخزن");
        site.Get("/pages/users.aspx");
        // customsave sends the role name and the value "0" in the role combo, which adds a new
        // role for company 1.
        Dictionary<string, object> result = site.Callback(P + "roles$ASPxCallbackPanel1", "customsave", P + "roles$tbLogin", role, P + "roles$ASPxComboBox1", "0");
        Assert.Equal(true, ((Dictionary<string, object>)result["cp"])["cpRefresh"]);
        string roleId = Sql("select id from roles where name='" + role + "' and comp_id=1");
        Assert.NotNull(roleId);
        site.Get("/pages/users.aspx");
        // After the save, the users page opens on the roles tab. Its badge shows the number of
        // roles in company 1.
        Assert.Contains("nav-link active\" data-tab=\"1\"", site.Html);
        Assert.Contains("data-tab=\"1\">الأدوار والصلاحيات <span class=\"badge badge-secondary\">" + Sql("select count(*) from roles where comp_id=1") + "<", site.Html);

        string user = Unique("storekeeper");
        // The password is hashed with a bcrypt salt (gen_salt('bf')), the same form the login
        // checks with crypt.
        Site.Db().excute_query_update_del("insert into users(name,pwd,role_id,br_id,comp_id) values ('" + user + "',crypt('pw',gen_salt('bf'))," + roleId + ",1,1)");
        // The privileges grid sits in the detail cell of page 11's row. Its index is page 11's
        // position among pages ordered by p_g_id, then id.
        int row = Sql("select string_agg(id::text, ',' order by p_g_id, id) from pages").Split(',').ToList().IndexOf("11");
        string privileges = P + "roles$ASPxGridView1$cell" + row + "_2$ASPxGridView2";
        // Finds the page_privilege id for page 11 and the given privilege number.
        Func<int, string> key = priv => Sql("select id from page_privilege where page_id=11 and priv_id=" + priv);
        // Turns privilege 1 on and privilege 2 on or off in one batch, then signs in as the role's
        // user. That user must reach the units page; the function returns whether the add-new
        // command is rendered there.
        Func<bool, bool> addButton = allowed =>
        {
            site.Callback(privileges, "batch:{\"update\":[{\"keys\":{\"page_priv_id\":" + key(1) + "},\"values\":{\"enable_\":true}},"
                + "{\"keys\":{\"page_priv_id\":" + key(2) + "},\"values\":{\"enable_\":" + (allowed ? "true" : "false") + "}}]}", P + "roles$ASPxComboBox1", roleId);
            Site u = new Site();
            u.Login(user, "pw", "/pages/units.aspx");
            Assert.Equal("/pages/units.aspx", u.Path);
            return u.Html.Contains("data-cmd=\"addnew\"");
        };
        Assert.True(addButton(true));
        Assert.False(addButton(false));
        // Turning a privilege off deletes its role_privilege row, so one row is left.
        Assert.Equal("1", Sql("select count(*) from role_privilege where role_id=" + roleId));

        // the grid shows the chosen role's privileges
        string html = Html(site.Callback(P + "roles$ASPxGridView1", "custom:", P + "roles$ASPxComboBox1", roleId));
        // Splitting on the checked marker gives one more piece than there are matches, so minus
        // one counts the checked boxes.
        Assert.Equal(1, html.Split(new[] { " checked />" }, StringSplitOptions.None).Length - 1);
    }

    [Fact]
    public void The_privilege_matrix_stores_p1_to_p4_and_shows_the_missing_ones_as_not_applicable()
    {
        string roleId = Sql("insert into roles(name,comp_id) values ('" + Unique("مراجع") + "',1) returning id");
        site.Get("/pages/roles2.aspx");
        string html = Html(site.Callback(P + "ASPxGridView1", "batch:{\"update\":[{\"keys\":{\"id\":9},\"values\":{\"p1\":true,\"p2\":false,\"p3\":true,\"p4\":false}},"
            + "{\"keys\":{\"id\":19},\"values\":{\"p1\":true}}]}", P + "ASPxComboBox1", roleId));
        // Only privileges set to true are stored: 9:1, 9:3 and 19:1.
        Assert.Equal("9:1,9:3,19:1", Sql("select string_agg(d.page_id || ':' || d.priv_id, ',' order by d.page_id, d.priv_id) from role_privilege e join page_privilege d on d.id=e.page_priv_id where e.role_id=" + roleId));
        // Row 19 ends in three empty bg-warning cells after its first three cells.
        Assert.Matches("data-keys=\"\\{&quot;id&quot;:19\\}\">(<td>[\\s\\S]*?</td>){3}<td class=\"bg-warning\"></td><td class=\"bg-warning\"></td><td class=\"bg-warning\"></td></tr>", html);
    }

    [Fact]
    public void Settings_saved_on_the_settings_page_are_read_back_and_taxes_are_added_edited_and_deleted()
    {
        // Settings ids read with get_sys_conf. The same set is saved, checked, then saved again
        // from before so the database is left as it was.
        string[] ids = { "10", "9", "11", "1", "24", "8", "12", "7", "13", "14", "15", "16", "17", "18", "19", "21", "25" };
        Dictionary<string, string> before = ids.ToDictionary(i => i, i => Site.Db().get_sys_conf(i));
        // Setting 13 is flipped from whatever it held, so its checkbox changes whichever value is
        // stored.
        Dictionary<string, string> changed = new Dictionary<string, string>(before) { ["10"] = "2", ["11"] = "1", ["1"] = "-20", ["12"] = "كشف معتمد", ["13"] = before["13"] == "1" ? "0" : "1" };
        Save(changed);
        foreach (string i in ids) Assert.Equal(changed[i], Site.Db().get_sys_conf(i));
        site.Get("/pages/others.aspx");
        Assert.Contains("value=\"2\" selected>", site.Html);
        Assert.Contains("value=\"كشف معتمد\"", site.Html);
        Save(before);
        foreach (string i in ids) Assert.Equal(before[i], Site.Db().get_sys_conf(i));

        const string Grid = P + "ASPxGridView1";
        // A tax without a name is refused with the validation message.
        Assert.Contains("أدخل اسم الضريبة", Html(site.Callback(Grid, "insert:{\"name\":\"\",\"per\":5}")));
        string tax = Unique("ضريبة انتقائية");
        // The rate is sent as text ("50"); the lookup below finds it stored as the number 50 and
        // is_active as 1.
        site.Callback(Grid, "insert:{\"name\":\"" + tax + "\",\"per\":\"50\",\"tax_type_id\":\"-1\",\"is_default\":false,\"is_active\":true}");
        string id = Sql("select id from tax where name='" + tax + "' and per=50 and tax_type_id=-1 and is_active=1");
        Assert.NotNull(id);
        site.Callback(Grid, "update:{\"keys\":{\"id\":" + id + "},\"values\":{\"name\":\"" + tax + "\",\"per\":\"100\",\"tax_type_id\":\"1\",\"is_default\":false,\"is_active\":false}}");
        // per is cast to int so 100 reads back without decimals.
        Assert.Equal("100|1|0", Sql("select per::int || '|' || tax_type_id || '|' || is_active from tax where id=" + id));
        // After the delete, the grid's markup no longer contains the tax name.
        Assert.DoesNotContain(tax, Html(site.Callback(Grid, "delete:{\"keys\":{\"id\":" + id + "}}")));
    }

    // the settings form posted as the save button posts it (checked boxes only)
    void Save(Dictionary<string, string> v)
    {
        site.Get("/pages/others.aspx");
        // The event target is the form layout's save button; the other fields carry the option and
        // text settings.
        List<string> form = new List<string> { "__EVENTTARGET", P + "ASPxFormLayout1_E2", "__EVENTARGUMENT", "",
            P + "printer_type", v["10"], P + "thermal_printer_name$T", v["9"], P + "avg_type", v["11"], P + "cash_type_rl", v["1"], P + "bank_type_rl", v["24"],
            P + "thermal_remarks", v["8"], P + "account_remarks", v["12"] };
        // Each entry pairs a settings id with its checkbox field. A box is posted as "on" only
        // when its value is "1", because browsers leave unchecked boxes out, so "0" is sent by
        // leaving the field out.
        string[] boxes = { "7:qty_nevgative", "13:cost_price", "14:doc_negative", "15:item_price_edit", "16:paid_amount", "17:bill_type", "18:qr_bill", "19:print_bill", "21:cost_center", "25:end_date" };
        foreach (string b in boxes.Where(b => v[b.Split(':')[0]] == "1")) form.AddRange(new[] { P + b.Split(':')[1], "on" });
        site.Post("/pages/others.aspx", form.ToArray());
    }

    [Fact]
    public void The_log_page_lists_the_logged_rows_newest_first()
    {
        string first = Unique("exec_query:first"), second = Unique("exec_query:second");
        Site.Db().insert_log(first);
        Site.Db().insert_log(second);
        site.Get("/pages/logs.aspx");
        // The first check fails if the second entry is missing. The second puts the newer entry
        // before the older one.
        Assert.True(site.Html.IndexOf(second) >= 0 && site.Html.IndexOf(second) < site.Html.IndexOf(first));
    }

    [Fact]
    public void The_update_page_shows_the_latest_notice_and_its_link()
    {
        site.Get("/pages/upgrade.aspx");
        Assert.Contains("الإصدار 1.0001 متاح", site.Html);
        // The notice page embeds the page below through its src attribute.
        Assert.Contains("src=\"/pages/under.aspx\"", site.Html);
        site.Get("/pages/under.aspx");
        Assert.Contains("هذه الصفحة قيد التطوير", site.Html);
    }

    [Fact]
    public void A_downloaded_backup_restores_a_row_deleted_after_it_and_another_file_type_is_refused()
    {
        string row = Unique("قبل النسخة الاحتياطية");
        Site.Db().insert_log(row);
        site.Get("/pages/backup_db.aspx");
        // Posting the save button answers with the backup file itself as an attachment.
        HttpResponseMessage download = site.Post("/pages/backup_db.aspx", "__EVENTTARGET", P + "btn_save", "__EVENTARGUMENT", "");
        Assert.Matches("^attachment; filename=mohaseb_[0-9_]+\\.backup$", download.Content.Headers.GetValues("Content-Disposition").First());
        byte[] backup = download.Content.ReadAsByteArrayAsync().Result;
        // "PGDMP" is the signature at the start of pg_dump's custom format.
        Assert.Equal("PGDMP", System.Text.Encoding.ASCII.GetString(backup, 0, 5));
        // Setting 22 holds today's date once a backup is taken.
        Assert.Equal(DateTime.Today.ToString("yyyy-MM-dd"), Site.Db().get_sys_conf("22"));

        Site.Db().excute_query_update_del("delete from logs where name='" + row + "'");
        site.Get("/pages/backup_db.aspx");
        // An upload of another file type is refused with the file-type error.
        Dictionary<string, object> result = site.Upload(P + "ASPxUploadControl2", "notes.txt", new byte[] { 1, 2 });
        Assert.Equal("نوع الملف غير مسموح به", result["errorText"]);
        // Restoring the downloaded file brings back the log row deleted after the backup.
        result = site.Upload(P + "ASPxUploadControl2", "mohaseb.backup", backup);
        Assert.Equal("*OK", result["callbackData"]);
        Assert.Equal("1", Sql("select count(*) from logs where name='" + row + "'"));

        // a user whose role has no privilege is sent to sign in instead
        string nobody = "nb" + Guid.NewGuid().ToString("N").Substring(0, 8);
        // The role is created here with no privilege rows at all.
        Site.Db().excute_query_update_del("insert into users(name,pwd,role_id,br_id,comp_id) values ('" + nobody + "',crypt('pw',gen_salt('bf')),"
            + Sql("insert into roles(name,comp_id) values ('" + Unique("زائر") + "',1) returning id") + ",1,1)");
        Site other = new Site();
        other.Login(nobody, "pw", "/pages/backup_db.aspx");
        // Without any privilege, the backup page sends the user to the login page.
        Assert.StartsWith("/Account/Login.aspx", other.Path);
    }
}
