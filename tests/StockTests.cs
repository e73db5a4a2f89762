using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

// Stock documents: issue and receipt (add_adj2 / report_adj2), adjustments list (report_adj), count sheets (add_inv /
// report_inv), count reconciliation (add_inv_check), branch transfers (add_move / report_move), quotations and purchase
// requests (add_offer / report_offer). Saves stop at the licence check; documents are stored here as the editors' saves
// store them, then opened, listed, printed and deleted through the site. Each test makes its own item and removes its documents.
public class StockTests : IDisposable
{
    /// <summary>
    /// The editors' controls sit in uc_test under the Content placeholder, and these are the names
    /// the browser posts for them.
    /// </summary>
    const string Uc = "ctl00$Content$uc_test$", Panel = Uc + "ASPxCallbackPanel1", Grid = Uc + "ASPxGridView1";
    readonly Site site = new Site();
    /// <summary>
    /// Ids of the documents made here. Dispose removes only those of them left without lines.
    /// </summary>
    readonly List<string> docs = new List<string>();
    string item;

    public StockTests()
    {
        site.Login("admin", "admin");
    }

    static string Q(string sql) => Site.Db().excute_query(sql);
    static void Run(string sql) => Site.Db().excute_query_update_del(sql);
    /// <summary>
    /// A reply without html fails, listing all its keys, so the error it carried shows in the test
    /// output.
    /// </summary>
    static string Html(Dictionary<string, object> result) => result.ContainsKey("html") ? (string)result["html"] : throw new Exception(string.Join(",", result.Select(p => p.Key + "=" + p.Value)));

    // an Arabic word of letters that join (no ligatures), so that the PDF's text gives it back
    static string Word() => new string(Guid.NewGuid().ToByteArray().Take(6).Select(b => "بتثجحخسشصضطظعغفقكمنهي"[b % 21]).ToArray());

    public void Dispose()
    {
        // The first pass runs for bills/bill_transactions, the second for
        // bills2/bill_transactions2. Lines are deleted first, by item, and a bill goes only once
        // it has none left. Item 0 and the extra 0 keep the SQL valid when no item or document was
        // made.
        foreach (string t in new[] { "", "2" })
        {
            Run("delete from bill_transactions" + t + " where item_id = " + (item ?? "0"));
            Run("delete from bills" + t + " where id in (" + string.Join(",", docs.Concat(new[] { "0" })) + ") and not exists (select 1 from bill_transactions" + t + " where bill_id = bills" + t + ".id)");
        }
        // bills3 loses every bill without lines, not only those made here.
        Run("delete from bill_transactions3 where item_id = " + (item ?? "0"));
        Run("delete from bills3 where not exists (select 1 from bill_transactions3 where bill_id = bills3.id)");
        Run("delete from items where id = " + (item ?? "0"));
    }

    // an item with `opening` pieces in branch 1 at a cost of 4, sold also in cartons of 10
    string Item(decimal opening)
    {
        // o_br_id 1 puts the opening quantity in branch 1, which Qty(1) reads.
        item = Q("insert into items (name, item_type_id, is_active, unit_id, o_qty, o_cost, o_date, comp_id, o_br_id) values ('" + Word() + "', 1, 1, 1, " + opening + ", 4, '2024-01-01', 1, 1) returning id");
        // Unit 2 with u_val 10 is the carton of 10 pieces.
        Run("insert into unit_item (item_id, unit_id, u_val) values (" + item + ", 2, 10)");
        return item;
    }

    string Name => Q("select name from items where id = " + item);

    // a document of one line in pieces as its editor's save stores it: bills/bill_transactions (3 transfer, 4 adjustment,
    // 11 issue, 21 receipt) or bills2/bill_transactions2 (7 count sheet, 8 quotation, 9 purchase request)
    string Doc(int trType, decimal qty, decimal price, string date = "2024-02-01", int br = 1, int toBr = 0, int adj = 0)
    {
        // Types 7 to 9 go in bills2. The next id is the largest plus one, which holds because the
        // assembly runs tests one at a time.
        string t = trType >= 7 && trType <= 9 ? "2" : "", id = Q("select coalesce(max(id), 0) + 1 from bills" + t);
        // amount is qty × price, so 5 at 4 gives 20, the total the issue list shows. Issue and
        // receipt carry customer -14 and bill_type 2; other types carry null and 0.
        string amount = (qty * price).ToString(), cus = trType == 11 || trType == 21 ? "-14" : "null";
        Run("insert into bills" + t + " (id, tr_type, date_, amount, tran_status, bill_type, bill_no2, remarks, curr_id, br_id, to_br_id, adj_id, comp_id, user_id, r_user_id, cus_id, param2) values ("
            + id + "," + trType + ",'" + date + "'," + amount + ",2," + (cus == "null" ? 0 : 2) + "," + id + ",'مستند " + id + "',0," + br + "," + (toBr == 0 ? "null" : toBr.ToString()) + "," + adj + ",1,0,0," + cus + ",'عميل')");
        // A quotation keeps its price in sls_u_price, the others in cost_price. qty, qty_t and
        // qty_pr all take the same quantity in the base unit (u_val 1).
        Run("insert into bill_transactions" + t + " (bill_id, item_id, item_type_id, qty, qty_t, qty_pr, " + (trType == 8 ? "sls_u_price" : "cost_price") + ", curr_id, remark, unit_id, u_val, base_unit, tax_id, t_val) values ("
            + id + "," + item + ",1," + qty + "," + qty + "," + qty + "," + price + ",0,'',1,1,1,-1,0)");
        docs.Add(id);
        return id;
    }

    // the balance of the item in a branch as the editors read it
    decimal Qty(int br) => decimal.Parse(Q("select coalesce(sum(item_qty), 0) from get_item_qty(0, " + item + ", 0, 1, false, false, 0, '') where br_id = " + br));

    static string Batch(string line) => "{\"insert\":[" + line + "]}";

    /// <summary>
    /// The unit is sent by its shown name. A negative price leaves out price and tax, as count
    /// sheet and transfer lines are posted.
    /// </summary>
    string Line(decimal qty, decimal price = -1) =>
        "{\"item_id\":\"" + item + "\",\"unit_id\":\"حبة\",\"qty\":\"" + qty + "\"" + (price < 0 ? "" : ",\"item_price\":\"" + price + "\",\"tax_id\":\"1\"") + ",\"remark\":\"\"}";

    // a list's toolbar command on the row of document id, as the browser posts it with that row focused
    HttpResponseMessage Toolbar(string list, string id, string command)
    {
        site.Get(list);
        // An empty match means the document is not on the list, which the next line asserts.
        string row = Regex.Match(site.Html, "data-vi=\"(\\d+)\" data-keys=\"\\{&quot;id&quot;:" + id + "\\}").Groups[1].Value;
        Assert.NotEqual("", row);
        // The grid's own field carries the focused row as "index|0"; -1 means no row focused.
        return site.Post(list, "__EVENTTARGET", Grid, "__EVENTARGUMENT", "toolbar:" + command, Grid, row + "|0");
    }

    // the PDF a print page returns after a list's Print
    string Printed(string list, string id, string page)
    {
        // Print answers with the page to open in cp_redirect_url, which is then fetched on the
        // same session.
        Assert.Contains("\"cp_redirect_url\":\"" + page + "\"", Toolbar(list, id, "Print").Content.ReadAsStringAsync().Result);
        return PdfText(page);
    }

    // the PDF of a print page as text (pdftotext; Arabic presentation forms back to letters)
    string PdfText(string page)
    {
        byte[] pdf = site.Get("/pages/" + page).Content.ReadAsByteArrayAsync().Result;
        // The reply must be a PDF, not an error page, before pdftotext (looked up on the PATH)
        // reads it.
        Assert.Equal("%PDF", Encoding.ASCII.GetString(pdf, 0, 4));
        string file = System.IO.Path.GetTempFileName();
        File.WriteAllBytes(file, pdf);
        Process p = Process.Start(new ProcessStartInfo("pdftotext", file + " -") { RedirectStandardOutput = true, UseShellExecute = false, StandardOutputEncoding = Encoding.UTF8 });
        string text = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        File.Delete(file);
        // FormKC turns presentation forms back into base letters, so Name matches as it is stored.
        return text.Normalize(NormalizationForm.FormKC);
    }

    // a list's delete of document id (the grid's delete callback), and whether it is gone
    bool Deleted(string list, string id, string table)
    {
        site.Get(list);
        Html(site.Callback(Grid, "delete:{\"keys\":{\"id\":" + id + "}}"));
        // Whether the document is gone is read from the database, not from the callback's reply.
        return Q("select count(*) from " + table + " where id = " + id) == "0";
    }

    /// <summary>
    /// Currency 0, branch 1, discount type 1 and the date, posted with each editor callback.
    /// </summary>
    static readonly string[] Header = { Uc + "curr", "0", Uc + "br_name", "1", Uc + "discount_type", "1", Uc + "date_", "2024-02-01" };

    string[] With(params string[] fields) => Header.Concat(fields).ToArray();

    [Fact]
    public void Issue_editor_takes_lines_asks_for_the_account_and_stops_at_the_licence_then_lists_opens_and_deletes_a_stored_issue()
    {
        Item(50);
        site.Get("/pages/add_adj2.aspx?t=11&id=0");
        Assert.Contains("صرف مخزني", site.Html);
        // a line (the grid's batch with callback 10): 3 pieces at 4
        Assert.Contains("<div class=\"dx-summary\">12.00</div>", Html(site.Callback(Panel, "10", With(Grid + "$batch", Batch(Line(3, 4))))));
        // The line sits in items_temp, the working copy, before any save.
        Assert.Equal("3", Q("select qty::float8 from items_temp where item_id = " + item));
        // saved with no account: the add-account popup; with one: the licence page
        Assert.Equal("", ((Dictionary<string, object>)site.Callback(Panel, "1", With(Uc + "cus_name", ""))["cp"])["cp_add_account"]);
        // With -14 as the account the account check passes and the save goes to the licence page.
        Assert.Equal("/pages/contact_us.aspx", site.Callback(Panel, "1", With(Uc + "cus_name", "-14"))["redirect"]);

        string id = Doc(11, 5, 4);
        Run("update bills set tax_amount = null, curr_price = null where id = " + id);   // no tax or rate stored: summed as 0 and 1
        Assert.Contains("مستند " + id, site.Get("/pages/report_adj2.aspx?t=11").Content.ReadAsStringAsync().Result);
        // 5 at 4 = 20.00 in the list's summary.
        Assert.Contains("<div class=\"dx-summary\">20.00</div>", site.Html);
        Toolbar("/pages/report_adj2.aspx?t=11", id, "Edit");
        Assert.Equal("/pages/add_adj2.aspx?t=11", site.Path);
        Assert.Contains("value=\"مستند " + id + "\"", site.Html);
        Assert.Contains("\"cp_redirect_url\":\"print_bill.aspx\"", Toolbar("/pages/report_adj2.aspx?t=11", id, "Print").Content.ReadAsStringAsync().Result);
        // Doc writes no transactions row itself, yet one is expected here and none after the
        // delete.
        Assert.Equal("1", Q("select count(*) from transactions where bill_id = " + id + " and tr_type = 11 and \"in\" = 1"));
        Assert.True(Deleted("/pages/report_adj2.aspx?t=11", id, "bills"));
        Assert.Equal("0", Q("select count(*) from transactions where bill_id = " + id));
    }

    [Fact]
    public void An_issue_lowers_and_a_receipt_raises_the_branch_balance_and_an_issue_above_it_is_refused_when_sys_conf_7_is_0()
    {
        Item(50);
        Doc(11, 5, 4);
        // 50 opening - 5 issued = 45; the receipt of 20 then gives 65, all in branch 1.
        Assert.Equal(45, Qty(1));
        Doc(21, 20, 3);
        Assert.Equal(65, Qty(1));
        Assert.Equal(0, Qty(2));

        // The old value is read first and written back in finally, so a failing assert leaves the
        // setting as found.
        string allow = Q("select value_ from sys_conf where id = 7");
        Run("update sys_conf set value_ = '0' where id = 7");
        try
        {
            site.Get("/pages/add_adj2.aspx?t=11&id=0");
            string refused = "";
            // Retried up to 50 times, 100 ms apart (about five seconds), until the refusal naming
            // 65 appears.
            for (int i = 0; i < 50 && !refused.Contains("الكمية المتاحة : 65"); i++, Thread.Sleep(100))
                refused = Html(site.Callback(Panel, "10", With(Grid + "$batch", Batch(Line(66, 4)))));
            Assert.Contains("الكمية المتاحة : 65", refused);
            // A refused line leaves nothing in items_temp, and 65 at 4 = 260.00 is then accepted.
            Assert.Equal("0", Q("select count(*) from items_temp where item_id = " + item));
            Assert.Contains("<div class=\"dx-summary\">260.00</div>", Html(site.Callback(Panel, "10", With(Grid + "$batch", Batch(Line(65, 4))))));
        }
        finally { Run("update sys_conf set value_ = '" + allow + "' where id = 7"); }
        // the branch emptied: the balance read fails on the request itself, and the site stays up
        site.Post(site.Path, "__CALLBACKID", Panel, "__CALLBACKPARAM", "7", Uc + "br_name", "");
        Thread.Sleep(1000);
        Assert.Contains("صرف مخزني", site.Get("/pages/add_adj2.aspx?t=11&id=0").Content.ReadAsStringAsync().Result);
    }

    [Fact]
    public void A_receipt_opened_from_a_production_order_takes_its_branch_cost_and_lines()
    {
        Item(0);
        // Branch 2 (br_id1), cost 15 (cost_t) and number 7 of this order are what the receipt
        // opened with r= is expected to show.
        string order = Q("insert into bills3 (id, tr_type, date_, bill_no2, comp_id, br_id1, curr_id, cost_t) select coalesce(max(id), 0) + 1, 42, '2024-04-01', 7, 1, 2, 0, 15 from bills3 returning id");
        Run("insert into bill_transactions3 (bill_id, item_id, item_type_id, qty, qty_pr, cost_price, remark, unit_id, u_val, base_unit) values (" + order + ", " + item + ", 1, 8, 8, 2.5, 'مكون', 1, 1, 1)");
        site.Get("/pages/add_adj2.aspx?t=21&id=0&r=" + order);
        Assert.Contains("value=\"توريد لأمر إنتاج #7\"", site.Html);
        Assert.Matches("name=\"" + Regex.Escape(Uc) + "cost2\"[^>]*value=\"15\"", site.Html);
        Assert.Matches("<option value=\"2\" selected>", Regex.Match(site.Html, "<select name=\"" + Regex.Escape(Uc) + "br_name\".*?</select>").Value);
        // Quantity 8, price 2.5 and the remark come from the order's line.
        Assert.Equal("8|2.5|مكون", Q("select qty::float8 || '|' || price::float8 || '|' || remark from items_temp where item_id = " + item));
    }

    [Fact]
    public void Adjustments_are_listed_printed_and_deleted()
    {
        Item(10);
        // An adjustment of 3 with adj 1 lowers 10 to 7, and its delete brings back 10.
        string id = Doc(4, 3, 4, adj: 1);
        Assert.Equal(7, Qty(1));
        Assert.Contains("مستند " + id, site.Get("/pages/report_adj.aspx").Content.ReadAsStringAsync().Result);
        string pdf = Printed("/pages/report_adj.aspx", id, "print_adj.aspx");
        Assert.Contains(Name, pdf);
        Assert.Contains("عجز", pdf);
        Assert.True(Deleted("/pages/report_adj.aspx", id, "bills"));
        Assert.Equal(10, Qty(1));
        // an issue is no adjustment: the list's delete leaves it whole
        string issue = Doc(11, 1, 4);
        Assert.False(Deleted("/pages/report_adj.aspx", issue, "bills"));
        // The issue stays, so 10 - 1 = 9.
        Assert.Equal(9, Qty(1));
    }

    [Fact]
    public void Count_sheet_editor_takes_counted_lines_and_stored_sheets_are_listed_opened_printed_posted_and_deleted()
    {
        Item(10);
        site.Get("/pages/add_inv.aspx?id=0");
        // Count lines carry no price: 7 counted gives 7.00.
        Assert.Contains("<div class=\"dx-summary\">7.00</div>", Html(site.Callback(Grid, "batch:" + Batch(Line(7)), Header)));
        Assert.Equal("/pages/contact_us.aspx", site.Callback(Panel, "1", Header)["redirect"]);
        // the branch's balances are read on the request: with no branch chosen that callback fails alone and the site answers on
        site.Callback(Panel, "7", Uc + "br_name", "");
        Assert.True(site.Get("/pages/add_inv.aspx?id=0").IsSuccessStatusCode);

        // A count sheet does not move the balance, which stays 10.
        string id = Doc(7, 12, 0);
        Assert.Equal(10, Qty(1));
        Toolbar("/pages/report_inv.aspx", id, "Edit");
        Assert.Equal("/pages/add_inv.aspx", site.Path);
        Assert.Contains("value=\"12\"", site.Html);
        string pdf = Printed("/pages/report_inv.aspx", id, "print_inv.aspx");
        Assert.Contains(Name, pdf);
        Assert.Contains("12", pdf);
        Toolbar("/pages/report_inv.aspx", id, "Post");
        Assert.Equal("/pages/add_inv_check.aspx", site.Path);
        Assert.True(Deleted("/pages/report_inv.aspx", id, "bills2"));
    }

    [Fact]
    public void Reconciliation_shows_counted_minus_book_quantity_of_a_branch_and_sheet_range_and_prints_it()
    {
        Item(10);
        Doc(21, 5, 4, "2024-02-01");
        Doc(3, 2, 0, "2024-02-02", 1, 2);
        Doc(11, 1, 4, "2024-03-05");
        string sheet = Doc(7, 12, 0, "2024-03-01"), other = Doc(7, 4, 0, "2024-03-01", 2);
        site.Get("/pages/add_inv_check.aspx");
        string[] range = { Uc + "f_bill_no", sheet, Uc + "t_bill_no", sheet };
        // branch 1 on 2024-03-01: 10 + 5 received - 2 sent = 13 in the books (the later issue not yet), 12 counted
        string html = Html(site.Callback(Panel, "7", new[] { Uc + "br_name", "1" }.Concat(range).ToArray()));
        // Cells are counted, book and difference, a negative one in parentheses: 12 - 13 = (1.00).
        Assert.Contains("<td>" + Name + "</td><td>حبة</td><td>12 </td><td>13 </td><td>(1.00)</td>", html);
        Assert.Contains("value=\"2024-03-01\"", html);
        // branch 2 (2 received, 4 counted on the other sheet)
        html = Html(site.Callback(Panel, "7", Uc + "br_name", "2", Uc + "f_bill_no", other, Uc + "t_bill_no", other));
        // 4 counted - 2 in the books = 2.
        Assert.Contains("<td>" + Name + "</td><td>حبة</td><td>4 </td><td>2 </td><td>2 </td>", html);

        // posting the differences stops at the licence; the print
        Assert.Equal("/pages/contact_us.aspx", site.Callback(Panel, "1", new[] { Uc + "br_name", "1" }.Concat(range).ToArray())["redirect"]);
        // Callback 5 is the print, answered with the print page's name in cp.
        Assert.Equal("print_inv_check.aspx", ((Dictionary<string, object>)site.Callback(Panel, "5", new[] { Uc + "br_name", "1" }.Concat(range).ToArray())["cp"])["cp_redirect_url"]);
        string pdf = PdfText("print_inv_check.aspx");
        Assert.Contains(Name, pdf);
        Assert.Contains("-1", pdf);
    }

    [Fact]
    public void Transfer_moves_stock_between_branches_and_is_listed_opened_printed_and_deleted()
    {
        Item(10);
        site.Get("/pages/add_move.aspx?id=0");
        // the source branch changed to 2: the target list offers the other branch only
        string html = Html(site.Callback(Panel, "7", With(Uc + "br_name", "2", Uc + "to_br_name", "2")));
        Assert.Matches("<select name=\"" + Regex.Escape(Uc) + "to_br_name\"[^>]*><option value=\"\"></option><option value=\"1\" selected>[^<]*</option></select>", html);
        Assert.Contains("<div class=\"dx-summary\">4.00</div>", Html(site.Callback(Grid, "batch:" + Batch(Line(4)), Header)));
        Assert.Equal("/pages/contact_us.aspx", site.Callback(Panel, "1", Header)["redirect"]);

        // 4 moved from branch 1 to 2: 10 - 4 = 6 and 0 + 4 = 4.
        string id = Doc(3, 4, 0, br: 1, toBr: 2);
        Assert.Equal(6, Qty(1));
        Assert.Equal(4, Qty(2));
        Toolbar("/pages/report_move.aspx", id, "Edit");
        Assert.Equal("/pages/add_move.aspx", site.Path);
        Assert.Contains("value=\"4\"", site.Html);
        string pdf = Printed("/pages/report_move.aspx", id, "print_move.aspx");
        Assert.Contains(Name, pdf);
        Assert.True(Deleted("/pages/report_move.aspx", id, "bills"));
        Assert.Equal(10, Qty(1));
        // Edit with no row focused (as an empty list posts it) opens a new transfer
        site.Post("/pages/report_move.aspx", "__EVENTTARGET", Grid, "__EVENTARGUMENT", "toolbar:Edit", Grid, "-1|0");
        Assert.Equal("/pages/add_move.aspx", site.Path);
        // a blank source branch fails that callback only: the site goes on answering
        site.Callback(Panel, "7", With(Uc + "br_name", ""));
        Assert.Contains("تحويل مخزني", site.Get("/pages/add_move.aspx?id=0").Content.ReadAsStringAsync().Result);
    }

    [Fact]
    public void Quotation_editor_prices_and_taxes_lines_and_stored_quotations_are_listed_opened_printed_and_deleted()
    {
        Item(10);
        site.Get("/pages/add_offer.aspx?t=8&id=0");
        Assert.Contains("عرض سعر", site.Html);
        Html(site.Callback(Grid, "batch:" + Batch(Line(2, 5)), Header));
        // 2 at 5 with 15% tax
        string totals = Html(site.Callback(Panel, "2", Header));
        // 2 × 5 = 10, 15% of it 1.5, total 11.5.
        Assert.Contains("footer_bill_show([10, 1.5, 0, 0, 11.5]);", totals);
        Assert.Equal("/pages/contact_us.aspx", site.Callback(Panel, "1", Header)["redirect"]);

        string id = Doc(8, 2, 5);
        Toolbar("/pages/report_offer.aspx?t=8", id, "Edit");
        Assert.Equal("/pages/add_offer.aspx?t=8", site.Path);
        Assert.Contains("value=\"مستند " + id + "\"", site.Html);
        string pdf = Printed("/pages/report_offer.aspx?t=8", id, "print_offer.aspx");
        Assert.Contains(Name, pdf);
        Assert.Contains("عرض سعر", pdf);
        // its delete while the session's type is 9 (the purchase requests' list opened since) leaves it whole
        site.Get("/pages/report_offer.aspx?t=9");
        Html(site.Callback(Grid, "delete:{\"keys\":{\"id\":" + id + "}}"));
        // Its lines in bill_transactions2 are still there.
        Assert.Equal("1", Q("select count(*) from bill_transactions2 where bill_id = " + id));
        // Edit with no row focused (as an empty list posts it) opens a new quotation
        site.Get("/pages/report_offer.aspx?t=8");
        site.Post("/pages/report_offer.aspx?t=8", "__EVENTTARGET", Grid, "__EVENTARGUMENT", "toolbar:Edit", Grid, "-1|0");
        Assert.Equal("/pages/add_offer.aspx?t=8", site.Path);
        // The same delete from the type 8 list removes it.
        Assert.True(Deleted("/pages/report_offer.aspx?t=8", id, "bills2"));
    }
}
