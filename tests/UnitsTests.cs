/*
 * Drives the units screen end to end through a logged-in Site: each test sends grid callbacks,
 * then checks both the returned HTML and the units table through Site.Db(). The add, rename and
 * delete test must run its three callbacks in that order, because the update and the delete reuse
 * the id read back after the insert. The permission test builds its own role and user, then logs
 * in a second Site.
 */
using System;
using System.Collections.Generic;
using Xunit;

// The units screen (pages/units.aspx, userControls/units.ascx): its grid lists, adds, renames and deletes units.
public class UnitsTests
{
    const string Grid = "ctl00$Content$uc_test$ASPxGridView1";
    readonly Site site = new Site();

    /// <summary>
    /// xUnit makes a new instance for each test, so every test starts from its own admin login on
    /// the units page.
    /// </summary>
    public UnitsTests()
    {
        site.Login("admin", "admin", "/pages/units.aspx");
    }

    /// <summary>
    /// The result of DB.fun's CastStrin is put straight into the where clause of the lookup by
    /// name.
    /// </summary>
    static string Quote(string text) => new DB.fun().CastStrin(text);

    [Fact]
    public void The_grid_lists_the_units()
    {
        Assert.Contains("<td>كرتون</td><td>CTN</td>", site.Html);
        Assert.Contains("data-cmd=\"addnew\"", site.Html);
    }

    [Fact]
    public void A_unit_is_added_renamed_and_deleted()
    {
        // A random six-hex-character suffix keeps the name unique, so the lookup by name finds
        // only this run's row.
        string name = "علبة " + Guid.NewGuid().ToString("N").Substring(0, 6);
        Dictionary<string, object> result = site.Callback(Grid, "insert:{\"name\":\"" + name + "\",\"code\":\"BOX\"}");
        Assert.Contains("<td>" + name + "</td><td>BOX</td>", (string)result["html"]);
        string id = Site.Db().excute_query("select id from units where name=" + Quote(name));
        Assert.NotNull(id);

        result = site.Callback(Grid, "update:{\"keys\":{\"id\":" + id + "},\"values\":{\"name\":\"" + name + " كبيرة\",\"code\":\"BOX\"}}");
        Assert.Contains("<td>" + name + " كبيرة</td>", (string)result["html"]);
        Assert.Equal(name + " كبيرة", Site.Db().excute_query("select name from units where id=" + id));

        result = site.Callback(Grid, "delete:{\"keys\":{\"id\":" + id + "}}");
        Assert.DoesNotContain(name, (string)result["html"]);
        Assert.Null(Site.Db().excute_query("select id from units where id=" + id));
    }

    [Fact]
    public void A_unit_without_a_name_is_refused_and_stays_in_editing()
    {
        // The row count is read before and after the callback, so the test shows the refused
        // insert wrote nothing.
        string count = Site.Db().excute_query("select count(*) from units");
        Dictionary<string, object> result = site.Callback(Grid, "insert:{\"name\":\"\",\"code\":\"EMPTY\"}");
        Assert.Contains("أدخل اسم الوحدة", (string)result["html"]);
        Assert.Contains("class=\"dx-edit\" data-new=\"1\"", (string)result["html"]);
        Assert.Equal(count, Site.Db().excute_query("select count(*) from units"));
    }

    [Fact]
    public void A_new_row_opens_with_the_name_editor_focused()
    {
        string html = (string)site.Callback(Grid, "addnew")["html"];
        Assert.Matches("data-field=\"name\"[^>]* autofocus value=\"\"", html);
    }

    [Fact]
    public void A_user_who_may_only_view_units_gets_no_new_row_and_no_other_menu_group()
    {
        DB.fun db = Site.Db();
        // on conflict do nothing lets this setup run again on the same database; role 100 receives
        // only privilege 1 of page 11, which VerifyPermission turns into view without add.
        db.excute_query_update_del("insert into roles(id,name,comp_id) values (100,'عرض الوحدات',1) on conflict do nothing");
        db.excute_query_update_del("insert into users(name,pwd,role_id,br_id,comp_id) values ('viewer',crypt('viewer',gen_salt('bf')),100,1,1) on conflict do nothing");
        db.excute_query_update_del("insert into role_privilege(role_id,page_priv_id) select 100,id from page_privilege where page_id=11 and priv_id=1 on conflict do nothing");
        Site viewer = new Site();
        viewer.Login("viewer", "viewer", "/pages/units.aspx");

        Assert.Equal("/pages/units.aspx", viewer.Path);
        Assert.DoesNotContain("data-cmd=\"addnew\"", viewer.Html);
        Assert.Contains("dx-menu-item disabled\"><a class=\"nav-link disabled\" href=\"#\">الحسابات", viewer.Html);
        Assert.Contains("dx-menu-item\"><a class=\"nav-link\" href=\"#\">المخزون", viewer.Html);
        // Without the add privilege the callback answers with an error entry, and the name never
        // reaches the table.
        Dictionary<string, object> result = viewer.Callback(Grid, "insert:{\"name\":\"ممنوعة\"}");
        Assert.True(result.ContainsKey("error"));
        Assert.Null(Site.Db().excute_query("select id from units where name='ممنوعة'"));
    }
}
