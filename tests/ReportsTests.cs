/*
 * Books is built once and shared by every test in ReportsTests through IClassFixture. It seeds a
 * company with accounts, a cost centre, one item, four one-line bills, a voucher, a journal and an
 * opening balance. The numbers asserted in ReportsTests are derived from these amounts. Each test
 * gets its own Site and signs in as Books.User, then reads report grids through Rows, follows
 * double-clicks with Open, fetches files with Export and reads printed PDFs with PdfText.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

// The books the reports read, in a company of their own: documents stored as their editors store them (bills and
// their lines, whose trigger posts the ledger legs; voucher, journal and opening rows of transactions).
public class Books
{
    public readonly DB.fun Db = Site.Db();
    public readonly string Comp, Branch, User = "rep" + Guid.NewGuid().ToString("N").Substring(0, 8);
    public readonly string Customer, Supplier, Expense, Centre, Item, Purchase, CashSale, CreditSale, Issue;

    public Books()
    {
        Comp = Db.excute_query("insert into companies (name) values ('شركة التقارير') returning id");
        Branch = Db.excute_query("insert into branches (name, comp_id) values ('فرع التقارير', " + Comp + ") returning id");
        Run("insert into users (name, pwd, role_id, br_id, comp_id) values ('" + User + "', crypt('pw', gen_salt('bf')), 0, " + Branch + ", " + Comp + ")");
        // This copies company 1's accounts with negative ids into the new company, keeping their
        // ids, so the cash box id -3 used by the legs below exists in it.
        Run("insert into customers (id, acc_no, name, acc_p_id, comp_id) select id, acc_no, name, acc_p_id, " + Comp + " from customers where comp_id = 1 and id < 0");
        // The parents 122, 221 and 42 place these accounts under their ledger groups, and
        // get_acc_no gives each one the next account number under its parent.
        Customer = Account("عميل التقارير", 122);
        Supplier = Account("مورد التقارير", 221);
        Expense = Account("إيجار التقارير", 42);
        Centre = Db.excute_query("insert into cc_customers (name, acc_p_id, comp_id, acc_no) values ('مركز التقارير', 1, " + Comp + ", 1001) returning id");
        Item = Db.excute_query("insert into items (name, item_type_id, unit_id, comp_id) values ('صنف التقارير', 1, 1, " + Comp + ") returning id");
        // Purchase: 10 units at cost 10 make 100 net, with 15 tax, for 115. Cash sale: 4 at 20
        // make 80, with 12 tax, for 92, carried by the centre. Credit sale: 2 at 20 make 40, with
        // 6 tax, for 46. Issue: 1 unit at cost 10, charged to the expense account.
        Purchase = Bill(2, "2024-01-05", 115, 15, Supplier, 2, "null", 10, 10, "cost_price");
        CashSale = Bill(1, "2024-01-10", 92, 12, "null", 1, Centre, 4, 20, "sls_u_price");
        CreditSale = Bill(1, "2024-02-01", 46, 6, Customer, 2, "null", 2, 20, "sls_u_price");
        Issue = Bill(11, "2024-02-05", 10, 0, Expense, 0, "null", 1, 10, "cost_price");
        // The voucher moves the credit sale's 46 from the customer into the cash box. The journal
        // moves 30 of rent out of the cash box into the expense account.
        Legs(-3, "5", "2024-02-10", "دفعة", Customer, -1, -3, 1, 46);
        Legs(-2, "null", "2024-02-15", "إيجار", Expense, 1, -3, -1, 30);
        // The "in" column takes a ±1 direction and "out" takes the amount, as in the legs. This
        // opening row gives the customer 100 on 2024-01-01.
        Run("insert into transactions (cus_id, date_, \"in\", out, remarks, bill_id, fund_id, curr_id, r_user_id, user_id, comp_id) values (" + Customer
            + ", '2024-01-01', 1, 100, 'رصيد افتتاحي', -1, -13, 0, 0, 0, " + Comp + ")");
    }

    /// <summary>
    /// The SQL is passed as the assertion message, so a statement that affects no rows fails the
    /// fixture and shows which statement it was.
    /// </summary>
    void Run(string sql) => Assert.True(Db.excute_query_update_del(sql) > 0, sql);

    string Account(string name, int parent) =>
        Db.excute_query("insert into customers (name, acc_p_id, comp_id, acc_no) values ('" + name + "', " + parent + ", " + Comp + ", get_acc_no(" + parent + ", " + Comp + ")) returning id");

    // a bill of one line, as the bill editor saves it (bills first, then its lines)
    string Bill(int type, string date, decimal amount, decimal tax, string party, int billType, string centre, decimal qty, decimal price, string priceField)
    {
        string id = Db.excute_query("select coalesce(max(id), 0) + 1 from bills");
        Run("insert into bills (id, tr_type, date_, amount, tax_amount, cus_id, bill_type, bill_no2, br_id, comp_id, user_id, r_user_id, curr_id, cc_cus_id) values ("
            + id + ", " + type + ", '" + date + "', " + amount + ", " + tax + ", " + party + ", " + billType + ", " + id + ", " + Branch + ", " + Comp + ", 0, 0, 0, " + centre + ")");
        // The quantity fills all three quantity columns, and the price goes into the column named
        // by priceField. tax_id is 1 when there is tax and -1 otherwise.
        Run("insert into bill_transactions (bill_id, item_id, item_type_id, qty, qty_t, qty_pr, " + priceField + ", unit_id, u_val, base_unit, tax_id, t_val) values ("
            + id + ", " + Item + ", 1, " + qty + ", " + qty + ", " + qty + ", " + price + ", 1, 1, 1, " + (tax > 0 ? 1 : -1) + ", " + tax + ")");
        return id;
    }

    // a voucher (-3) or journal (-2): one leg of the account, one of the cash box
    void Legs(int billId, string trType, string date, string remarks, string account, int accountIn, int cash, int cashIn, decimal amount)
    {
        // Both legs share one p_id, which is also their p_ref_no, and this groups them as one
        // document.
        string pid = Db.excute_query("select coalesce(max(p_id), 0) + 1 from transactions");
        foreach (string leg in new[] { account + ", " + accountIn, cash + ", " + cashIn })
            Run("insert into transactions (p_id, p_amount, p_remarks, p_ref_no, cus_id, \"in\", out, curr_id, p_curr_id, bill_id, remarks, date_, p_date, curr_price, p_curr_price, tr_type, user_id, r_user_id, comp_id) values ("
                + pid + ", " + amount + ", '" + remarks + "', " + pid + ", " + leg + ", " + amount + ", 0, 0, " + billId + ", '" + remarks + "', '" + date + "', '" + date + "', 1, 1, " + trType + ", 0, 0, " + Comp + ")");
    }
}

// The reports (pages report_*, reports_others, report_other_template, print_account, print_cost) over those books.
public class ReportsTests : IClassFixture<Books>
{
    const string Uc = "ctl00$Content$uc_test$", Grid = Uc + "ASPxGridView1", Panel = Uc + "ASPxCallbackPanel1";
    readonly Books books;
    readonly Site site = new Site();

    /// <summary>
    /// xUnit builds this class once per test but passes it the same Books, so each test signs in
    /// with a fresh Site.
    /// </summary>
    public ReportsTests(Books books)
    {
        this.books = books;
        site.Login(books.User, "pw");
    }

    // the data rows of a grid's html: each row's cell texts
    static List<string[]> Rows(string html) =>
        Regex.Matches(html, "<tr data-vi=\"\\d+\".*?</tr>", RegexOptions.Singleline).Cast<Match>()
            .Select(m => Regex.Matches(m.Value, "<td[^>]*>(.*?)</td>", RegexOptions.Singleline).Cast<Match>()
                .Select(c => WebUtility.HtmlDecode(Regex.Replace(c.Groups[1].Value, "<[^>]+>", "")).Trim()).ToArray()).ToList();

    /// <summary>
    /// Contains on a string[] compares whole cells, so the text must equal an entire cell. First
    /// throws if no row has such a cell.
    /// </summary>
    static string[] Row(string html, string text) => Rows(html).First(r => r.Contains(text));

    // double-click on a row: the grid's callback "1" with that row focused; where it leads
    string Open(int row, params string[] fields)
    {
        // The extra fields are posted after the focus pair. A server error fails the test with the
        // server's own message.
        Dictionary<string, object> result = site.Callback(Grid, "custom:1", new[] { Grid, row + "|0" }.Concat(fields).ToArray());
        Assert.False(result.ContainsKey("error"), result.ContainsKey("error") ? (string)result["error"] : "");
        Dictionary<string, object> cp = (Dictionary<string, object>)result["cp"];
        // The target comes from the callback's redirect, or else from the cp_redirect_url client
        // property, or is null if neither is set.
        return (string)result["redirect"] ?? (cp.ContainsKey("cp_redirect_url") ? (string)cp["cp_redirect_url"] : null);
    }

    // a toolbar item's postback (an export): the file it answers
    byte[] Export(string item) => site.Post(site.Path, "__EVENTTARGET", Grid, "__EVENTARGUMENT", "toolbar:" + item).Content.ReadAsByteArrayAsync().Result;

    [Fact]
    public void Account_movements_list_balances_open_the_statement_and_refuse_to_delete_a_used_account()
    {
        site.Get("/pages/report_accounts.aspx");
        // The customer's columns from the seventh on: 100 opening + 46 credit sale = 146 debit, 46
        // paid, which leaves 100.
        Assert.Equal(new[] { "146", "46", "100" }, Row(site.Html, "عميل التقارير").Skip(6).ToArray());
        int index = Rows(site.Html).FindIndex(r => r.Contains("عميل التقارير"));
        Assert.Equal("report_customer_details.aspx", Open(index));

        string unused = books.Db.excute_query("insert into customers (name, acc_p_id, comp_id, acc_no) values ('حساب بلا حركة', 42, " + books.Comp + ", 42099) returning id_no");
        string keys = "{\"id\":" + books.Db.excute_query("select id from customers where id_no=" + unused) + ",\"id_no\":" + unused + "}";
        // An account with no movements is deleted, so it leaves both the returned grid and the
        // table.
        Assert.DoesNotContain("حساب بلا حركة", (string)site.Callback(Grid, "delete:{\"keys\":" + keys + "}")["html"]);
        Assert.Null(books.Db.excute_query("select id from customers where id_no=" + unused));

        string used = "{\"id\":" + books.Customer + ",\"id_no\":" + books.Db.excute_query("select id_no from customers where id=" + books.Customer + " and comp_id=" + books.Comp) + "}";
        string html = (string)site.Callback(Grid, "delete:{\"keys\":" + used + "}")["html"];
        // The used customer is refused: the grid shows an error and keeps the row.
        Assert.Contains("class=\"dx-error\"", html);
        Assert.Contains("عميل التقارير", html);
    }

    [Fact]
    public void A_date_range_narrows_the_movements_and_one_without_movements_shows_none()
    {
        site.Get("/pages/report_accounts.aspx");
        site.Post(site.Path, "__EVENTTARGET", Grid, "__EVENTARGUMENT", "toolbar:Refresh", Grid + "$dates$f_date", "2024-02-01", Grid + "$dates$t_date", "2024-02-28");
        Assert.Contains("من تاريخ 2024-02-01 إلى تاريخ 2024-02-28", site.Html);
        // For February: 100 brought forward, the 46 sale and the 46 payment, and 100 at the end.
        Assert.Equal(new[] { "100", "0", "46", "46", "100" }, Row(site.Html, "عميل التقارير").Skip(4).ToArray());

        site.Get("/pages/report_trail_balance.aspx");
        // A year with no movements shows the empty-data text and no rows.
        site.Post(site.Path, "__EVENTTARGET", Grid, "__EVENTARGUMENT", "toolbar:Refresh", Grid + "$dates$f_date", "2030-01-01", Grid + "$dates$t_date", "2030-12-31");
        Assert.Empty(Rows(site.Html));
        Assert.Contains("لا توجد بيانات", site.Html);
        // the statement button with no row to open leaves the empty balance
        site.Post(site.Path, "__EVENTTARGET", Grid, "__EVENTARGUMENT", "toolbar:Edit", Grid + "$dates$f_date", "2030-01-01", Grid + "$dates$t_date", "2030-12-31");
        Assert.Contains("لا توجد بيانات", site.Html);
    }

    [Fact]
    public void The_statement_runs_its_balance_per_currency_switches_account_and_prints()
    {
        site.Get("/pages/report_customer_details.aspx?id=" + books.Customer + "&name=عميل التقارير");
        // The running balance: 100 after the opening row, 146 after the credit sale and 100 after
        // the payment.
        Assert.Equal(new[] { "100", "146", "100" }, Rows(site.Html).Select(r => r[6]).ToArray());
        Assert.Matches("العملة: ريال سعودي.*مدين 100", site.Html);

        // Panel argument "100" switches the statement to the cash box (-3): 92 from the cash sale,
        // 92 + 46 = 138 after the voucher, and 138 - 30 = 108 after the journal.
        string html = (string)site.Callback(Panel, "100", Grid + "$dates$inp_cus_name", "-3")["html"];
        Assert.Contains("حركة حساب    الصندوق", html);
        Assert.Equal(new[] { "92", "138", "108" }, Rows(html).Select(r => r[6]).ToArray());

        // Panel argument "200" prints from 2024-02-01. The PDF therefore holds February's lines
        // and no longer the opening row dated 2024-01-01.
        Dictionary<string, object> cp = (Dictionary<string, object>)site.Callback(Panel, "200", Grid + "$dates$inp_cus_name", books.Customer, Grid + "$dates$f_date", "2024-02-01")["cp"];
        Assert.Equal("print_account.aspx", cp["cp_redirect_url"]);
        string text = PdfText(site.Get("/pages/print_account.aspx").Content.ReadAsByteArrayAsync().Result);
        Assert.Contains("2024-02-01", text);
        Assert.Contains("146", text);
        Assert.Contains("2024-02-10", text);
        Assert.DoesNotContain("2024-01-01", text);
    }

    // the text of a PDF (pdftotext)
    static string PdfText(byte[] pdf)
    {
        string file = Path.GetTempFileName();
        File.WriteAllBytes(file, pdf);
        // pdftotext writes the text to standard output because the output file is "-".
        Process p = Process.Start(new ProcessStartInfo("pdftotext", file + " -") { RedirectStandardOutput = true, UseShellExecute = false });
        // NFKC folds compatibility characters, such as Arabic presentation forms, into ordinary
        // letters, so plain Arabic text can be matched.
        string text = p.StandardOutput.ReadToEnd().Normalize(System.Text.NormalizationForm.FormKC);
        p.WaitForExit();
        return text;
    }

    [Fact]
    public void Each_kind_of_statement_line_opens_its_document()
    {
        site.Get("/pages/report_customer_details.aspx?id=" + books.Customer + "&name=عميل التقارير");
        // The customer's rows in order are the opening row, the credit sale and the voucher with
        // tr_type 5, and each opens its own editor.
        Assert.Equal("add_open_tr.aspx", Open(0));
        Assert.Equal("add_bill.aspx?t=1", Open(1));
        Assert.Equal("add_doc.aspx?t=5", Open(2));
        site.Get("/pages/report_customer_details.aspx?id=-3&name=الصندوق");
        // In the cash box, row 2 is the journal after the cash sale and the voucher.
        Assert.Equal("add_daily.aspx", Open(2));
        site.Get("/pages/report_customer_details.aspx?id=" + books.Expense + "&name=إيجار التقارير");
        // The expense account's first row is the stock issue, which is bill type 11.
        Assert.Equal("add_adj2.aspx?t=11", Open(0));
    }

    [Fact]
    public void Cost_centre_movements_and_statement_show_the_sale_the_centre_carries()
    {
        site.Get("/pages/report_costs.aspx");
        // The cost report needs the company combo set before it shows this company's centre.
        site.Post(site.Path, "__EVENTTARGET", Grid, "__EVENTARGUMENT", "toolbar:Refresh", Uc + "ASPxComboBox1", books.Comp);
        // The centre carries the cash sale's net 80 on one side, and its balance of -80 is shown
        // in parentheses.
        Assert.Equal(new[] { "0", "80", "(80.00)" }, Row(site.Html, "مركز التقارير").Skip(6).ToArray());
        Assert.Equal("report_cost_details.aspx", Open(Rows(site.Html).FindIndex(r => r.Contains("مركز التقارير")), Uc + "ASPxComboBox1", books.Comp));

        site.Get("/pages/report_cost_details.aspx");
        Assert.Equal("80", Rows(site.Html).Single()[5]);
        Assert.Equal("add_bill.aspx?t=1", Open(0));
        // a double-click after the period was changed to one before its movements opens nothing
        Assert.Equal("", Open(0, Grid + "$dates$t_date", "2023-12-31"));
        site.Callback(Panel, "200");
        Assert.Contains("مركز التقارير", PdfText(site.Get("/pages/print_cost.aspx").Content.ReadAsByteArrayAsync().Result));
    }

    [Fact]
    public void The_cash_box_shows_a_days_movement_after_the_balance_before_it()
    {
        site.Get("/pages/report_customer_details2.aspx");
        // The custom:-1 callback loads the cash box (-3) for 2024-02-10. The cash sale before that
        // day gives 92 brought forward, and the voucher raises it to 138.
        string html = (string)site.Callback(Grid, "custom:-1", Uc + "ASPxComboBox1", "-3", Uc + "ASPxCalendar1", "2024-02-10")["html"];
        Assert.Contains("حركة حساب    الصندوق : 2024-02-10", html);
        Assert.Equal(new[] { "رصيد سابق:92", "سند قبض#دفعة:138" }, Rows(html).Select(r => r[1] + ":" + r[5]).ToArray());
    }

    [Fact]
    public void The_trial_balance_debits_equal_its_credits_and_opens_an_accounts_statement()
    {
        site.Get("/pages/report_trail_balance.aspx");
        List<string[]> rows = Rows(site.Html);
        // Cash 108 = 92 + 46 - 30. Sales 120 = 80 + 40.
        Assert.Equal(new[] { "108", "0" }, Row(site.Html, "النقدية والبنوك").Skip(2).Take(2).ToArray());
        Assert.Equal(new[] { "0", "120" }, Row(site.Html, "المبيعات").Skip(2).Take(2).ToArray());
        // Rows whose first cell is empty are left out of both sums.
        Assert.Equal(rows.Where(r => r[0] != "").Sum(r => decimal.Parse(r[2])), rows.Where(r => r[0] != "").Sum(r => decimal.Parse(r[3])));
        Assert.Contains("الفارق 0", site.Html);
        // a callback of the grid keeps the period in its title
        Assert.Contains("من تاريخ 2024-02-01", (string)site.Callback(Grid, "custom:1", Grid, "0|0", Grid + "$dates$f_date", "2024-02-01")["html"]);
        Assert.Equal("report_customer_details.aspx", Open(rows.FindIndex(r => r.Contains("عميل التقارير"))));
        // A parent group row opens nothing, so Open returns null.
        Assert.Null(Open(rows.FindIndex(r => r.Contains("العملاء"))));
    }

    [Fact]
    public void The_income_statements_net_profit_is_sales_less_cost_of_goods_and_expenses()
    {
        site.Get("/pages/report_total_accounts.aspx");
        // sales 120 - (purchases 100 - closing stock 30) - rent 30 - stock issued to rent 10 = 20
        Assert.Contains("صافي الربح  : 20", site.Html);
        // Closing stock: 10 bought less 4 + 2 sold and 1 issued leaves 3 at cost 10, which is 30.
        Assert.Equal(new[] { "0", "30" }, Row(site.Html, "بضاعة آخر المدة").Skip(1).ToArray());
        Assert.Equal(books.Db.excute_query("select round(get_accounts_total_report(" + books.Comp + ", '%', '%'), 3)"), "20.000");
        site.Post(site.Path, "__EVENTTARGET", Grid, "__EVENTARGUMENT", "toolbar:Refresh", Grid + "$dates$t_date", "2024-01-31");
        // Ending 2024-01-31: the closing stock is 6 at 10 = 60, so the profit is 80 - (100 - 60) =
        // 40, and February's rent and issue are excluded.
        Assert.Contains("صافي الربح  : 40", site.Html);
        // a period that starts on the cash sale's day opens with the stock before it (the 100 bought)
        site.Post(site.Path, "__EVENTTARGET", Grid, "__EVENTARGUMENT", "toolbar:Refresh", Grid + "$dates$f_date", "2024-01-10");
        Assert.Equal(new[] { "100", "0" }, Row(site.Html, "بضاعة أول المدة").Skip(1).ToArray());
        Assert.Contains("صافي الربح  : 20", site.Html);
    }

    [Fact]
    public void The_balance_sheet_balances_with_and_without_an_end_date()
    {
        site.Get("/pages/report_balance_sheet.aspx");
        // 238 agrees with cash 108 + stock 30 + the customer's 100.
        Assert.Matches("مجموع الأصول: <div[^>]*>\\s*238 ", site.Html);
        Assert.Matches("مجموع الخصوم وحقوق الملكية: <div[^>]*>\\s*238 ", site.Html);
        Assert.Equal("30", Row(site.Html, "مخزون البضاعة")[1]);
        string html = (string)site.Callback(Uc + "ASPxCallbackPanel1", "100", Grid + "$dates$t_date", "2024-01-31")["html"];
        // Ending 2024-01-31 leaves 6 units at 10 in stock. The total 252 agrees with cash 92 +
        // stock 60 + the customer's 100.
        Assert.Equal("60", Row(html, "مخزون البضاعة")[1]);
        Assert.Matches("مجموع الأصول: <div[^>]*>\\s*252 ", html);
        Assert.Matches("مجموع الخصوم وحقوق الملكية: <div[^>]*>\\s*252 ", html);
        html = (string)site.Callback(Uc + "ASPxCallbackPanel1", "100", Grid + "$dates$f_date", "2024-01-10")["html"];
        Assert.Matches("مجموع الأصول: <div[^>]*>\\s*38 ", html);
        Assert.Matches("مجموع الخصوم وحقوق الملكية: <div[^>]*>\\s*38 ", html);
    }

    [Fact]
    public void Item_balances_and_card_follow_receipts_and_issues_and_open_their_documents()
    {
        site.Get("/pages/report_items_balance.aspx");
        // 10 received, 4 + 2 + 1 = 7 issued, and 3 left at cost 10, worth 30.
        Assert.Equal(new[] { "10", "7", "3", "10", "30" }, Row(site.Html, "صنف التقارير").Skip(5).ToArray());
        Assert.Contains("من تاريخ 2024-02-01", (string)site.Callback(Grid, "page:0", Grid + "$dates$f_date", "2024-02-01")["html"]);
        Assert.Equal("report_items_details.aspx", Open(Rows(site.Html).FindIndex(r => r.Contains("صنف التقارير"))));

        site.Get("/pages/report_items_details.aspx");
        Assert.Contains("حركة الصنف :صنف التقارير", site.Html);
        // The running quantity after each movement: the purchase, the two sales and the issue.
        Assert.Equal(new[] { "10", "6", "4", "3" }, Rows(site.Html).Select(r => r[5]).ToArray());
        Assert.Equal("add_bill.aspx?t=2", Open(0));
        Assert.Equal("add_adj2.aspx?t=11", Open(3));
    }

    [Fact]
    public void The_other_reports_are_listed_and_drill_down()
    {
        site.Get("/pages/reports_others.aspx");
        // Each listed report links to the template page with its own id.
        Assert.Equal(14, Regex.Matches(site.Html, "list-group-item-action\" href=\"/pages/report_other_template.aspx\\?id=").Count);

        site.Get("/pages/report_other_template.aspx?id=1&name=x");
        // Sold quantity 6 for 120, against a cost of 6 × 10 = 60, which leaves 60.
        Assert.Equal(new[] { "6", "120", "60", "60" }, Row(site.Html, "صنف التقارير").Skip(2).Take(4).ToArray());
        Assert.Equal("report_other_template.aspx?id=2", Open(Rows(site.Html).FindIndex(r => r.Contains("صنف التقارير"))));
        site.Get("/pages/report_other_template.aspx?id=2");
        // Report 2 lists the item's two sales.
        Assert.Equal(2, Rows(site.Html).Count);
        Assert.Equal("add_bill.aspx?t=1", Open(0));

        site.Get("/pages/report_other_template.aspx?id=10&name=x");
        Assert.Equal("add_daily.aspx", Open(Rows(site.Html).FindIndex(r => r.Contains("قيد يومي#إيجار"))));
        site.Get("/pages/report_other_template.aspx?id=15&name=x");
        Assert.Equal("add_adj2.aspx?t=11", Open(Rows(site.Html).FindIndex(r => r.Contains("صرف مخزني"))));
        // the first row of January's movements, the sale of the 10th
        Assert.Equal("add_bill.aspx?t=1", Open(0, Grid + "$dates$t_date", "2024-01-31"));
    }

    [Fact]
    public void An_xlsx_export_holds_the_reports_rows()
    {
        site.Get("/pages/report_trail_balance.aspx");
        // An xlsx file is a zip archive, and its text cells are stored in xl/sharedStrings.xml.
        using (ZipArchive xlsx = new ZipArchive(new MemoryStream(Export("ExportToXLSX"))))
        using (StreamReader strings = new StreamReader(xlsx.GetEntry("xl/sharedStrings.xml").Open()))
        {
            string text = strings.ReadToEnd();
            Assert.Contains("عميل التقارير", text);
            Assert.Contains("الفارق 0", text);
        }
        Assert.Contains("عميل التقارير", PdfText(Export("ExportToPDF")));
    }
}
