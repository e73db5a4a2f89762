/*
 * Drives four account screens of the running site through its callbacks and posts, then checks the
 * outcome in the database, in returned HTML and in printed PDFs. Each test inserts its parent row
 * straight into the database, signs in as admin and then works through Callback, which always
 * sends company 1 in the screen's company combo. Html turns a callback result into its markup.
 * PdfText turns a print into searchable text. Dispose deletes every row whose id or parent id
 * starts with the test's parent number, so no data is left behind between tests.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;
using Xunit;

// The chart of accounts (pages/add_account_tree.aspx), the account tree (pages/account_tree2.aspx), the cost centres
// (pages/tree2_cc.aspx) and the accounts' Excel import (pages/excel_import_account.aspx). Each test makes its own main
// account under a new parent numbered 10xxxx (listed near the top of the chart) and removes what it made.
public class AccountsTests : IDisposable
{
    /// <summary>
    /// Uc is the naming prefix every control on these pages shares; posted field names and callback
    /// targets are built by appending a control name to it.
    /// </summary>
    const string Uc = "ctl00$Content$uc_test$", Grid = Uc + "ASPxGridView1";
    readonly Site site = new Site();
    /// <summary>
    /// A random six-digit number from 100000 to 109999. Child ids are made by appending digits as
    /// text, so parent 104321 has main account 1043211 and sub-account 1043211001.
    /// </summary>
    readonly int parent = 100000 + new Random().Next(10000);
    /// <summary>
    /// The random part keeps the name unique, so lookups by name and text searches find only this
    /// test's rows.
    /// </summary>
    readonly string parentName = "رئيسي " + Word();

    /// <summary>
    /// Q returns a single value as a string and Run executes a statement that returns nothing; both
    /// go through the site's own database helper.
    /// </summary>
    static string Q(string sql) => Site.Db().excute_query(sql);
    static void Run(string sql) => Site.Db().excute_query_update_del(sql);
    static string Json(object value) => new JavaScriptSerializer().Serialize(value);

    // an Arabic word of letters that join (no ligatures), so that the PDF's text gives it back
    static string Word() => new string(Guid.NewGuid().ToByteArray().Take(6).Select(b => "بتثجحخسشصضطظعغفقكمنهي"[b % 21]).ToArray());

    /// <summary>
    /// The company combo value "1" comes first, so every callback works on company 1 unless a later
    /// field overrides it.
    /// </summary>
    Dictionary<string, object> Callback(string id, string param, params string[] fields) =>
        site.Callback(id, param, new[] { Uc + "ASPxComboBox1", "1" }.Concat(fields).ToArray());

    /// <summary>
    /// A result without "html" throws with the whole result as JSON, so a failing test shows the
    /// error the server sent back.
    /// </summary>
    static string Html(Dictionary<string, object> result) => result.ContainsKey("html") ? (string)result["html"] : throw new Exception(Json(result));

    /// <summary>
    /// Rows go in dependency order: transactions of the test's customers, then those customers,
    /// then tree rows, then the cost-centre tables. No transaction is left pointing at a deleted
    /// customer.
    /// </summary>
    public void Dispose()
    {
        // Matches the parent and every descendant id, because descendants are numbered by
        // appending digits to the parent's id.
        string tree = "(select id from account_tree where id::text like '" + parent + "%')";
        Run("delete from transactions where cus_id in (select id from customers where acc_p_id in " + tree + ") or t_cus_id in (select id from customers where acc_p_id in " + tree + ")");
        Run("delete from customers where acc_p_id in " + tree);
        Run("delete from account_tree where id::text like '" + parent + "%'");
        Run("delete from cc_customers where acc_p_id::text like '" + parent + "%'");
        Run("delete from cc_account_tree where id::text like '" + parent + "%'");
    }

    // the text of a PDF as pdftotext (poppler-utils) reads it, Arabic presentation forms back to letters
    static string PdfText(byte[] pdf)
    {
        // A body that does not start with the PDF signature fails here, before pdftotext runs.
        Assert.Equal("%PDF", Encoding.ASCII.GetString(pdf, 0, 4));
        string file = System.IO.Path.GetTempFileName();
        File.WriteAllBytes(file, pdf);
        // The "-" argument makes pdftotext write to standard output, which is read as UTF-8 before
        // waiting for the process to exit.
        Process p = Process.Start(new ProcessStartInfo("pdftotext", file + " -") { RedirectStandardOutput = true, UseShellExecute = false, StandardOutputEncoding = Encoding.UTF8 });
        string text = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        File.Delete(file);
        // FormKC maps Arabic presentation-form glyphs back to base letters, so words from Word()
        // can be found in the text with a plain Contains.
        return text.Normalize(NormalizationForm.FormKC);
    }

    /// <summary>
    /// Posts the grid's toolbar Print command as a postback with the chosen company in the combo,
    /// and fails unless the response is a PDF.
    /// </summary>
    byte[] Print(string path, string comp = "1")
    {
        HttpResponseMessage response = site.Post(path, "__EVENTTARGET", Grid, "__EVENTARGUMENT", "toolbar:Print", Uc + "ASPxComboBox1", comp);
        Assert.Equal("application/pdf", response.Content.Headers.ContentType.MediaType);
        return response.Content.ReadAsByteArrayAsync().Result;
    }

    [Fact]
    public void The_chart_adds_a_main_account_and_numbered_sub_accounts_shown_in_its_detail_row()
    {
        // a sibling numbered 2 is there already (the first was deleted): the new main account takes the free number 1
        Run("insert into account_tree(id,name,parent_id) values (" + parent + ",'" + parentName + "',12), (" + parent + "2,'" + Word() + "'," + parent + ")");
        site.Login("admin", "admin", "/pages/add_account_tree.aspx");
        string main = "سلف " + Word(), sub = "موظف " + Word(), mainId = parent + "1";

        // The parent_id in the JSON decides which table the row goes to; acc_type "0" makes a main
        // account in account_tree.
        Callback(Grid, "insert:" + Json(new { acc_name = main, acc_type = "0", parent_id = parent }));
        Assert.Equal(mainId, Q("select id from account_tree where name='" + main + "' and parent_id=" + parent));

        // the account number suggested while the new row is edited (custom callback "parent|type"), then saved with it
        string editing = Json(new { keys = (object)null, values = new { acc_name = sub, acc_type = "1", parent_id = mainId } });
        // The custom callback with "mainId|1" re-renders the edit form. The suggested number is
        // the main account's id followed by a three-digit serial starting at 001.
        string html = Html(Callback(Grid, "custom:" + mainId + "|1", Grid + "$edit", editing));
        Assert.Matches("data-field=\"acc_no\"[^>]* value=\"" + mainId + "001\"", html);
        Assert.Contains("value=\"" + sub + "\"", html);
        // The sub-account is saved with the suggested number and a phone number. The returned grid
        // markup is then searched for the main account's row.
        html = Html(Callback(Grid, "insert:" + Json(new { acc_name = sub, acc_type = "1", parent_id = mainId, acc_no = mainId + "001", phone = "0500000001" })));
        // data-vi is the row's visible index in the grid; the detail callback below needs it to
        // open that row.
        string index = Regex.Match(html, "data-vi=\"(\\d+)\" data-keys=\"{&quot;id&quot;:" + mainId + "}\"").Groups[1].Value;
        // Confirms the sub-account's number, its phone stored as gsm, and company 1 taken from the
        // combo.
        Assert.Equal(mainId + "001|0500000001|1", Q("select acc_no||'|'||gsm||'|'||comp_id from customers where name='" + sub + "' and acc_p_id=" + mainId));
        // With 001 now used, the same suggestion request moves on to 002.
        Assert.Matches("data-field=\"acc_no\"[^>]* value=\"" + mainId + "002\"", Html(Callback(Grid, "custom:" + mainId + "|1", Grid + "$edit", editing)));

        // the main account's detail row lists its sub-account (MyDetailTemplate)
        html = Html(Callback(Grid, "detail:" + index));
        // Only the markup after the detail container is searched, so a match inside the main
        // grid's own rows cannot pass the test.
        Assert.Contains("<td>" + sub + "</td><td>" + main + "</td><td>فرعي</td><td>0500000001</td>", html.Substring(html.IndexOf("class=\"dx-detail\"")));
    }

    [Fact]
    public void An_edit_changes_the_table_of_its_row_a_nameless_account_is_refused_and_only_unused_accounts_are_deleted()
    {
        Run("insert into account_tree(id,name,parent_id) values (" + parent + ",'" + parentName + "',12)");
        // The sub-account is inserted directly as a customer under the parent, numbered parent001.
        Run("insert into customers(name,acc_p_id,comp_id,acc_no) values ('" + Word() + "'," + parent + ",1," + parent + "001)");
        site.Login("admin", "admin", "/pages/add_account_tree.aspx");
        // sub is the customer's id_no, which the grid uses as its key. cash is the id_no of the
        // customer with id -3.
        string sub = Q("select id_no from customers where acc_p_id=" + parent), cash = Q("select id_no from customers where id=-3");

        // one grid keys main accounts by id and sub-accounts by id_no: no sub-account may share its key with a main account
        Assert.Equal("0", Q("select count(*) from customers a join account_tree b on b.id = a.id_no"));
        // An update keyed by a sub-account's id_no changes the customers row.
        Callback(Grid, "update:" + Json(new { keys = new { id = sub }, values = new { acc_name = "حساب معدل", acc_type = "1", parent_id = parent, acc_no = parent + "001", phone = "0511111111" } }));
        Assert.Equal("حساب معدل|0511111111", Q("select name||'|'||gsm from customers where id_no=" + sub));
        // An update keyed by a main account's id changes account_tree instead.
        Callback(Grid, "update:" + Json(new { keys = new { id = parent }, values = new { acc_name = parentName + " معدل", acc_type = "0", parent_id = "12" } }));
        Assert.Equal(parentName + " معدل", Q("select name from account_tree where id=" + parent));
        // The row with id 1 keeps its stored name after the update, so the edit is refused for it.
        Callback(Grid, "update:" + Json(new { keys = new { id = 1 }, values = new { acc_name = "معدل", acc_type = "0", parent_id = "0" } }));
        Assert.Equal("الأصول", Q("select name from account_tree where id=1"));

        // A nameless insert comes back with the validation message, and the edit form stays open
        // as a new row (data-new="1"). The count below shows nothing was written.
        string html = Html(Callback(Grid, "insert:" + Json(new { acc_name = "", acc_type = "1", parent_id = parent })));
        Assert.Contains("أدخل اسم الحساب", html);
        Assert.Contains("class=\"dx-edit\" data-new=\"1\"", html);
        Assert.Equal("1", Q("select count(*) from customers where acc_p_id=" + parent));

        // a main account with a sub-account, a system account and a used one stay; an unused sub-account goes
        Run("insert into transactions(cus_id,date_,\"in\",out,bill_id,comp_id) select id,current_date,1,5,-2,1 from customers where id_no=" + sub);
        // Three deletes are tried: the parent, which has a sub-account; cash; and the used
        // sub-account. The query below finds each of them still present.
        foreach (string id in new[] { parent.ToString(), cash, sub }) Callback(Grid, "delete:" + Json(new { keys = new { id } }));
        Assert.Equal("1|1|1", Q("select (select count(*) from account_tree where id=" + parent + ")||'|'||(select count(*) from customers where id=-3 and comp_id=1)||'|'||(select count(*) from customers where id_no=" + sub + ")"));
        // Once its transactions are gone, the sub-account is no longer in use and the next delete
        // removes it.
        Run("delete from transactions where cus_id in (select id from customers where id_no=" + sub + ")");
        Callback(Grid, "delete:" + Json(new { keys = new { id = sub } }));
        Assert.Equal("0", Q("select count(*) from customers where id_no=" + sub));
    }

    [Fact]
    public void The_tree_lists_a_nodes_children_adds_an_account_under_it_finds_it_and_prints_it()
    {
        Run("insert into account_tree(id,name,parent_id) values (" + parent + ",'" + parentName + "',12)");
        site.Login("admin", "admin", "/pages/account_tree2.aspx");
        // The initial page lists node 12 and, somewhere after it, the new parent as a collapsed
        // node with its name as the link.
        Assert.Matches("<li data-name=\"12\">.*<li data-name=\"" + parent + "\"><span class=\"dx-tree-toggle\"></span><a href=\"#\" class=\"dx-tree-node\">" + parentName + "</a>", site.Html);
        string sub = Word();

        // Choosing the parent by name shows its grid, which has no rows yet.
        Assert.DoesNotContain("data-vi=", Html(Callback(Grid, "custom:" + parentName)));
        Dictionary<string, object> result = Callback(Grid, "insert:" + Json(new { acc_name = sub, acc_type = "1", parent_id = parent }));
        // The cpParentValue property returned with the callback gives the selected parent, which
        // the page uses to keep the tree and grid in step.
        Assert.Equal(parent, ((Dictionary<string, object>)result["cp"])["cpParentValue"]);
        // The new sub-account shows in the grid with its generated number parent001.
        Assert.Contains("<td>" + parent + "001</td><td>" + sub + "</td><td>فرعي</td>", Html(result));

        string node = "<li data-name=\"" + parent + "001\"><span class=\"dx-tree-toggle\"></span><a href=\"#\" class=\"dx-tree-node\">" + sub + "</a>";
        // Refreshing the callback panel re-renders the tree with the parent expanded (the "−"
        // toggle) and the new node beneath it.
        Assert.Contains("<a href=\"#\" class=\"dx-tree-toggle\">−</a><a href=\"#\" class=\"dx-tree-node\">" + parentName + "</a><ul class=\"dx-tree\">" + node,
            Html(Callback(Uc + "ASPxCallbackPanel1", "1")));
        // Expanding the parent through the tree view's own callback returns the same child node
        // markup.
        Assert.Contains(node, (string)Callback(Uc + "treeView", "expand:" + parent)["nodes"]);
        // The account combo filters by name and lists the account as its number followed by its
        // name.
        Assert.Contains(">" + parent + "001 " + sub + "</option>", Html(Callback(Uc + "ASPxComboBox2", "filter:" + sub)));

        // a main account under a parent whose first main account was deleted takes a number no account has
        string main = Word();
        // As in the chart test, the child ending in 2 exists and the first free number, parent
        // followed by 1, goes to the new main account.
        Run("insert into account_tree(id,name,parent_id) values (" + parent + "2,'" + Word() + "'," + parent + ")");
        Callback(Grid, "insert:" + Json(new { acc_name = main, acc_type = "0", parent_id = parent }));
        Assert.Equal(parent + "1", Q("select id from account_tree where name='" + main + "' and parent_id=" + parent));

        string text = PdfText(Print("/pages/account_tree2.aspx"));
        Assert.Contains("دليل الحسابات", text);
        Assert.Contains(sub, text);
        // Only the random word of the parent's name is searched in the PDF text.
        Assert.Contains(parentName.Split(' ')[1], text);

        // the print lists the company chosen on the screen
        string comp = Q("insert into companies(name) values ('" + Word() + "') returning id"), other = Word();
        // A customer of the new company under the same parent; Dispose removes it later through
        // its acc_p_id.
        Run("insert into customers(name,acc_p_id,comp_id,acc_no) values ('" + other + "'," + parent + "," + comp + "," + parent + "009)");
        // Printing with the new company in the combo brings its account into the PDF.
        Assert.Contains(other, PdfText(Print("/pages/account_tree2.aspx", comp)));
        Run("delete from companies where id=" + comp);
    }

    [Fact]
    public void Cost_centres_add_a_main_and_a_numbered_sub_centre_to_their_tree_and_print_them()
    {
        // Cost centres carry a company id. The sibling ending in 2 again leaves number 1 free for
        // the next main centre.
        Run("insert into cc_account_tree(id,name,parent_id,comp_id) values (" + parent + ",'" + parentName + "',1,1), (" + parent + "2,'" + Word() + "'," + parent + ",1)");
        site.Login("admin", "admin", "/pages/tree2_cc.aspx");
        string main = Word(), sub = Word(), mainId = parent + "1";

        // A centre is chosen by its name before each insert, just as the tree page does it.
        Callback(Grid, "custom:" + parentName);
        Assert.Equal(parent, ((Dictionary<string, object>)Callback(Grid, "insert:" + Json(new { acc_name = main, acc_type = "0", parent_id = parent }))["cp"])["cpParentValue"]);
        Assert.Equal(mainId, Q("select id from cc_account_tree where name='" + main + "' and comp_id=1"));
        Callback(Grid, "custom:" + main);
        Callback(Grid, "insert:" + Json(new { acc_name = sub, acc_type = "1", parent_id = mainId }));
        // Sub-centres go to cc_customers with the same numbering rule, main centre id followed by
        // 001.
        Assert.Equal(mainId + "001", Q("select acc_no from cc_customers where name='" + sub + "' and acc_p_id=" + mainId + " and comp_id=1"));
        // No row is made in the chart's customers table, so centres stay apart from accounts.
        Assert.Equal("0", Q("select count(*) from customers where name='" + sub + "'"));

        Assert.Contains(">" + main + "</a><ul class=\"dx-tree\"><li data-name=\"" + mainId + "001\"><span class=\"dx-tree-toggle\"></span><a href=\"#\" class=\"dx-tree-node\">" + sub + "</a>",
            Html(Callback(Uc + "ASPxCallbackPanel1", "1")));
        string text = PdfText(Print("/pages/tree2_cc.aspx"));
        Assert.Contains("دليل مراكز التكلفة", text);
        Assert.Contains(main, text);
        Assert.Contains(sub, text);

        // the print lists the company chosen on the screen
        string comp = Q("insert into companies(name) values ('" + Word() + "') returning id"), other = Word();
        // The parent's id is used again for a row under the new company, and the print for that
        // company lists it.
        Run("insert into cc_account_tree(id,name,parent_id,comp_id) values (" + parent + ",'" + other + "',1," + comp + ")");
        Assert.Contains(other, PdfText(Print("/pages/tree2_cc.aspx", comp)));
        Run("delete from companies where id=" + comp);
    }

    /// <summary>
    /// Each argument is one row of text cells on a sheet named "1", written to memory and returned
    /// as .xlsx bytes.
    /// </summary>
    static byte[] Xlsx(params string[][] rows)
    {
        NPOI.XSSF.UserModel.XSSFWorkbook book = new NPOI.XSSF.UserModel.XSSFWorkbook();
        NPOI.SS.UserModel.ISheet sheet = book.CreateSheet("1");
        for (int i = 0; i < rows.Length; i++)
        {
            NPOI.SS.UserModel.IRow row = sheet.CreateRow(i);
            for (int j = 0; j < rows[i].Length; j++) row.CreateCell(j).SetCellValue(rows[i][j]);
        }
        using (MemoryStream stream = new MemoryStream())
        {
            book.Write(stream, true);
            return stream.ToArray();
        }
    }

    [Fact]
    public void The_import_shows_the_rows_in_error_then_adds_the_accounts_with_their_opening_balances()
    {
        Run("insert into account_tree(id,name,parent_id) values (" + parent + ",'" + parentName + "',12)");
        site.Login("admin", "admin", "/pages/add_account_tree.aspx");
        // The Import toolbar command leads to the import page, which the next assertion reads from
        // site.Path.
        site.Post(site.Path, "__EVENTTARGET", Grid, "__EVENTARGUMENT", "toolbar:Import", Uc + "ASPxComboBox1", "1");
        Assert.Equal("/pages/excel_import_account.aspx", site.Path);
        string first = Word(), second = Word();
        string[] header = { "اسم الحساب", "الحساب الرئيسي", "التلفون", "مدين", "دائن", "الرقم الضريبي" };

        // The second row has a parent but no name. isValid only says the file was accepted; row
        // errors show up when the import runs.
        Assert.True((bool)site.Upload(Uc + "ASPxUploadControl2", "a.xlsx", Xlsx(header, new[] { first, parent.ToString(), "0501", "100", "0", "300" }, new[] { "", parent.ToString() }))["isValid"]);
        // custom:1 runs the import of the uploaded file.
        Dictionary<string, object> result = site.Callback(Grid, "custom:1");
        // One bad row fails the whole import: cpFailure is set, the error rows are shown, and no
        // customer is added, not even for the valid first row.
        Assert.Equal(true, ((Dictionary<string, object>)result["cp"])["cpFailure"]);
        Assert.Contains("<td>اسم الحساب مطلوب</td>", Html(result));
        Assert.Equal("0", Q("select count(*) from customers where acc_p_id=" + parent));

        // The second row names its parent by name rather than by number, with credit 50 and empty
        // phone and tax number.
        site.Upload(Uc + "ASPxUploadControl2", "a.xlsx", Xlsx(header, new[] { first, parent.ToString(), "0501", "100", "0", "300" }, new[] { second, parentName, "", "0", "50" }));
        // A successful import answers with a redirect back to the chart.
        Assert.Equal("add_account_tree.aspx", site.Callback(Grid, "custom:1")["redirect"]);
        // Accounts are numbered 001 and 002 in file order. The phone is stored as gsm and the tax
        // number as vat_no; empty ones are read through coalesce as "".
        Assert.Equal(first + "|" + parent + "001|0501|300;" + second + "|" + parent + "002||",
            Q("select string_agg(name||'|'||acc_no||'|'||coalesce(gsm,'')||'|'||coalesce(vat_no,''),';' order by acc_no) from customers where acc_p_id=" + parent + " and comp_id=1"));
        // Opening balances are bill -1 transactions. A debit of 100 runs from the account to
        // 211001, and a credit of 50 runs from 211001 to the account.
        Assert.Equal(parent + "001>211001:100;211001>" + parent + "002:50", Q("select string_agg(d.acc_no||'>'||c.acc_no||':'||t.out, ';' order by t.id) from transactions t"
            + " join customers d on d.id=t.cus_id and d.comp_id=1 join customers c on c.id=t.t_cus_id and c.comp_id=1 where t.bill_id=-1 and " + parent + " in (d.acc_p_id, c.acc_p_id)"));

        // columns after the six the import reads are left out
        site.Upload(Uc + "ASPxUploadControl2", "a.xlsx", Xlsx(header, new[] { Word(), parent.ToString(), "", "0", "0", "", "ملاحظة", "أخرى" }));
        // A row with eight cells still imports without error.
        Assert.Equal("add_account_tree.aspx", site.Callback(Grid, "custom:1")["redirect"]);
    }
}
