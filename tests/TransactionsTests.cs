using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

// Receipt and payment vouchers (add_doc, doc_in), journal entries (add_daily, daily) and opening balances (add_open_tr,
// opening): the editors up to the licence check, documents stored as their saves store them, then their lists
// (open, print, delete) and the statement that reads them.
public class TransactionsTests
{
    const string P = "ctl00$Content$uc_test$";
    const string Panel = P + "ASPxCallbackPanel1", Grid = P + "ASPxGridView1";
    readonly Site site = new Site();

    public TransactionsTests() { site.Login("admin", "admin"); }

    static string Sql(string q) => Site.Db().excute_query(q);
    /// <summary>
    /// A 6-character random suffix keeps names apart. The account number comes from get_acc_no for
    /// the parent in company 1.
    /// </summary>
    static string Account(string prefix, int parent) =>
        Sql("insert into customers(name,acc_p_id,comp_id,acc_no) values('" + prefix + " " + Guid.NewGuid().ToString("N").Substring(0, 6) + "'," + parent + ",1,get_acc_no(" + parent + ",1)) returning id");
    static string AccountName(string id) => Sql("select name from customers where id=" + id);

    // what a browser posts with a callback: the page's inputs and chosen options, the given fields over them
    string[] Form(params string[] over)
    {
        // Unlike Site.HiddenFields this posts every input, checkboxes and radios only when
        // checked.
        Dictionary<string, string> form = new Dictionary<string, string>();
        foreach (Match m in Regex.Matches(site.Html, "<input([^>]*)>"))
        {
            Match name = Regex.Match(m.Groups[1].Value, " name=\"([^\"]*)\""), value = Regex.Match(m.Groups[1].Value, " value=\"([^\"]*)\"");
            if (name.Success && (!Regex.IsMatch(m.Groups[1].Value, "type=\"(checkbox|radio)\"") || m.Groups[1].Value.Contains(" checked")))
                form[WebUtility.HtmlDecode(name.Groups[1].Value)] = WebUtility.HtmlDecode(value.Groups[1].Value);
        }
        foreach (Match m in Regex.Matches(site.Html, "<select name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
            form[WebUtility.HtmlDecode(m.Groups[1].Value)] = WebUtility.HtmlDecode(Regex.Match(m.Groups[2].Value, "<option value=\"([^\"]*)\" selected").Groups[1].Value);
        for (int i = 0; i < over.Length; i += 2) form[over[i]] = over[i + 1];
        // Flattened to name, value pairs for Site.Callback.
        return form.SelectMany(f => new[] { f.Key, f.Value }).ToArray();
    }

    Dictionary<string, object> Call(string id, string param, params string[] over) => site.Callback(id, param, Form(over));
    /// <summary>
    /// null when cp has no such property.
    /// </summary>
    static object Cp(Dictionary<string, object> r, string name) => ((Dictionary<string, object>)r["cp"]).TryGetValue(name, out object v) ? v : null;
    static string Html(Dictionary<string, object> r) => (string)r["html"];
    static string Batch(params string[] rows) => "batch:{\"insert\":[" + string.Join(",", rows) + "],\"update\":[],\"delete\":[]}";
    /// <summary>
    /// The update is keyed by the working copy's no_.
    /// </summary>
    static string Update(string no, string row) => "batch:{\"insert\":[],\"update\":[{\"keys\":{\"id\":" + no + "},\"values\":" + row + "}],\"delete\":[]}";
    static string Doc(string cus, string amount) => "{\"cus_name\":\"" + cus + "\",\"amount\":\"" + amount + "\",\"curr_name\":\"0\",\"remarks\":\"\"}";
    /// <summary>
    /// The debit argument goes in cr_amount and the credit in db_amount; Summaries shows them in
    /// that order.
    /// </summary>
    static string Daily(string cus, string debit, string credit, string curr) =>
        "{\"cus_name\":\"" + cus + "\",\"cr_amount\":\"" + debit + "\",\"db_amount\":\"" + credit + "\",\"curr_name\":\"" + curr + "\",\"remarks\":\"\"}";
    /// <summary>
    /// The grid's footer totals joined by |, for example 100|90.
    /// </summary>
    static string Summaries(Dictionary<string, object> r) => string.Join("|", Regex.Matches(Html(r), "class=\"dx-summary\">([^<]*)<").Cast<Match>().Select(m => m.Groups[1].Value.Trim()));

    // the list's row of a key, its visible index; a toolbar button posted with that row focused
    string Row(string key, string id) => Regex.Match(site.Html, "<tr data-vi=\"(\\d+)\" data-keys=\"{&quot;" + key + "&quot;:" + id + "}\"").Groups[1].Value;
    /// <summary>
    /// The row's cells up to its closing tr, for matching columns.
    /// </summary>
    string Cells(string key, string id) => Regex.Match(site.Html, "data-keys=\"{&quot;" + key + "&quot;:" + id + "}\"[^>]*>(.*?)</tr>", RegexOptions.Singleline).Groups[1].Value;
    void Toolbar(string list, string item, string row) => site.Post(list, "__EVENTTARGET", Grid, "__EVENTARGUMENT", "toolbar:" + item, Grid, row + "|0");

    string PdfText(string page)
    {
        string pdf = System.IO.Path.GetTempFileName();
        System.IO.File.WriteAllBytes(pdf, site.Get(page).Content.ReadAsByteArrayAsync().Result);
        Process text = Process.Start(new ProcessStartInfo("pdftotext", pdf + " -") { RedirectStandardOutput = true, UseShellExecute = false, StandardOutputEncoding = Encoding.UTF8 });
        // The text is not normalized, so matches here look for digits and the Latin account
        // suffixes.
        return text.StandardOutput.ReadToEnd();
    }

    [Fact]
    public void The_voucher_editor_keeps_its_lines_in_the_working_copy_and_its_save_stops_at_the_licence_check()
    {
        string zaid = Account("Zaid", 122);
        site.Get("/pages/add_doc.aspx?t=5&id=0");
        Assert.Contains("سند قبض", site.Html);
        Assert.Contains(">الصندوق</a>", site.Html);
        string fund = "{\"cbVal\":\"الصندوق\"}";   // the fund the client sends from the fund link

        // an empty amount is refused; a line of 150 is a receipt line (in -1) of the fund
        Assert.Contains("*Required", Html(Call(Grid, Batch(Doc(zaid, "")), P + "hf", fund)));
        Dictionary<string, object> r = Call(Grid, Batch(Doc(zaid, "150")), P + "hf", fund);
        Assert.Equal("150.00", Summaries(r));
        // Read as out|in_|cash_id|tr_type: 150, in -1, cash -3, type 5 from t=5.
        Assert.Equal("150|-1|-3|5", Sql("select out::float||'|'||in_||'|'||cash_id||'|'||tr_type from tr_p_temps where cus_id=" + zaid));
        // the line's amount changed in the grid (its hidden cheque and cost-centre cells empty) is stored
        Assert.Equal("160.00", Summaries(Call(Grid, Update(Sql("select no_ from tr_p_temps where cus_id=" + zaid), Doc(zaid, "160")), P + "hf", fund)));

        // a fund added in the fund popup belongs to the session's company, whatever company its callback names
        string box = "Box " + Guid.NewGuid().ToString("N").Substring(0, 6);
        Call(P + "add_cash_account$ASPxCallbackPanel_add_cash", "2", P + "add_cash_account$account_money", box, P + "add_cash_account$acc_parent_add", "121");
        Assert.Equal("1", Sql("select comp_id from customers where name='" + box + "'"));

        // a name that is no account: the grid refuses the line, the panel opens the add-account popup with it
        r = Call(Grid, Batch(Doc("Nobody", "5")), P + "hf", fund);
        Assert.Equal(true, Cp(r, "cpAddAccount"));
        Assert.Equal("Nobody", Cp(Call(Panel, "Nobody", P + "hf", fund), "cp_add_account"));

        // the save is refused to the licence page and stores nothing
        string stored = Sql("select count(*) from transactions");
        Assert.Equal("/pages/contact_us.aspx", Call(Panel, "1", P + "hf", fund)["redirect"]);
        Assert.Equal(stored, Sql("select count(*) from transactions"));

        // a cheque voucher: the bank as fund, the cheque columns; a payment reloads the editor and turns the lines round
        r = Call(Panel, "14", P + "hf", fund, P + "ASPxRadioButtonList3", "1");
        Assert.Contains("ح/ البنك:-", Html(r));
        Assert.Contains(">البنك</a>", Html(r));
        Assert.Contains("<th>رقم الشيك</th>", Html(r));
        Call(Grid, Batch(Doc(zaid, "150")), P + "hf", "{\"cbVal\":\"البنك\"}");
        // Callback 4 with type 6 makes it a payment: in_ goes from -1 to 1 and cash_id to -20, and
        // the client is sent to t=6.
        r = Call(Panel, "4", P + "hf", "{\"cbVal\":\"البنك\"}", P + "ASPxRadioButtonList2", "6");
        Assert.Equal("add_doc.aspx?t=6", Cp(r, "cp_redirect_url2"));
        Assert.Equal("150|1|-20|6", Sql("select out::float||'|'||in_||'|'||cash_id||'|'||tr_type from tr_p_temps where cus_id=" + zaid));
    }

    // the voucher of the editor's working copy stored as bill_save stores it: its lines, then the fund's leg of their total
    static string StoreVoucher(string anyLine)
    {
        string session = Sql("select session_id from tr_p_temps where cus_id=" + anyLine), p_id = Sql("select p_id from tr_p_temps where cus_id=" + anyLine);
        // The pending total of the session's lines, for example 150 + 50 = 200.
        double total = Site.Db().get_doc_account_pending(session, "0", p_id, "1");
        string from = " from tr_p_temps where session_id='" + session + "'";
        // One row per line, each carrying the voucher total in p_amount. bill_id -3 is what the
        // list and its delete go by.
        Sql(@"insert into transactions(p_id,p_amount,p_remarks,p_ref_no,cus_id,out,""in"",curr_id,p_curr_id,bill_id,remarks,date_,p_date,tr_type,cash_id,user_id,r_user_id,comp_id,pay_id)
select p_id," + total + ",p_remarks,p_ref_no,cus_id,out,in_,curr_id,p_curr_id,-3,remarks,date_,p_date,tr_type,cash_id,user_id,0,1,pay_id" + from);
        // limit 1 gives a single row for the fund with the total as out and in_ reversed, so lines
        // of 150 and 50 meet -200.
        Sql(@"insert into transactions(p_id,p_amount,p_remarks,p_ref_no,cus_id,out,""in"",curr_id,p_curr_id,bill_id,remarks,date_,p_date,tr_type,cash_id,user_id,r_user_id,comp_id,pay_id)
select p_id," + total + ",p_remarks,p_ref_no,cash_id," + total + ",-in_,p_curr_id,p_curr_id,-3,'#'||p_ref_no,date_,p_date,tr_type,cash_id,user_id,0,1,pay_id" + from + " limit 1");
        return p_id;
    }

    [Fact]
    public void A_stored_voucher_balances_its_fund_and_is_listed_opened_printed_and_deleted()
    {
        string zaid = Account("Zaid", 122), amr = Account("Amr", 221);
        site.Get("/pages/add_doc.aspx?t=6&id=0");
        Call(Grid, Batch(Doc(zaid, "150"), Doc(amr, "50")), P + "hf", "{\"cbVal\":\"الصندوق\"}", P + "remarks", "Rent");
        string voucher = StoreVoucher(zaid);
        // a payment: the accounts debited 150 and 50, the fund credited their 200
        Assert.Equal("-3:-200 " + zaid + ":150 " + amr + ":50", Sql("select string_agg(cus_id||':'||(\"in\"*out)::float, ' ' order by \"in\", cus_id) from transactions where bill_id=-3 and p_id=" + voucher));

        site.Get("/pages/report_docs.aspx");
        string row = Row("p_id", voucher);
        Assert.Matches("<td>صرف</td><td>[^<]*</td><td>الصندوق</td><td>200 ?</td>", Cells("p_id", voucher));

        // Edit opens it: its lines without the fund's leg; its journal popup lists the legs
        Toolbar("/pages/report_docs.aspx", "Edit", row);
        Assert.Equal("/pages/add_doc.aspx?t=6", site.Path);
        Assert.Contains("سند صرف", site.Html);
        Assert.Contains("value=\"Rent\"", site.Html);
        // Edit loads the two lines back into the working copy, without the fund's leg.
        Assert.Equal("2", Sql("select count(*) from tr_p_temps where session_id=(select session_id from tr_p_temps where cus_id=" + zaid + ")"));
        string journal = Html(site.Callback(P + "keyboard$ASPxCallbackPanel_bill_info", "-3"));
        Assert.Contains("<td>الصندوق</td><td>ريال سعودي</td><td>0</td><td>200</td>", journal);

        // Print sends to print_doc.aspx, whose PDF holds the accounts and amounts
        site.Get("/pages/report_docs.aspx");
        Toolbar("/pages/report_docs.aspx", "Print", row);
        Assert.Contains("\"cp_redirect_url\":\"print_doc.aspx\"", site.Html);
        string printed = PdfText("/pages/print_doc.aspx");
        // Substring(5) drops "Zaid " and keeps the random part, which pdftotext gives back
        // unchanged.
        Assert.Contains(AccountName(zaid).Substring(5), printed);
        Assert.Contains("150", printed);
        Assert.Contains("200", printed);

        // Delete (the list's data source) removes all its legs
        site.Get("/pages/report_docs.aspx");
        site.Callback(Grid, "delete:{\"keys\":{\"p_id\":" + voucher + "}}");
        Assert.Equal("0", Sql("select count(*) from transactions where bill_id=-3 and p_id=" + voucher));
    }

    [Fact]
    public void The_journal_editor_refuses_an_unbalanced_entry_and_converts_foreign_lines_at_the_rate_of_their_date()
    {
        string rent = Account("Rent", 42);
        site.Get("/pages/add_daily.aspx?id=0");
        Assert.Contains("قيد يومي", site.Html);
        // A debit of 100 against a credit of 90 shows 100|90, off by 10.
        Dictionary<string, object> r = Call(Grid, Batch(Daily(rent, "100", "0", "0"), Daily("-3", "0", "90", "0")), P + "date_", "2025-03-01");
        Assert.Equal("100|90", Summaries(r));
        r = Call(Panel, "1", P + "date_", "2025-03-01");
        // No redirect: the save stops before the licence check because the entry does not balance.
        Assert.Null(r["redirect"]);
        Assert.Contains("* لم يتم الحفظ: القيد غير متزن:-10", Html(r));
        // A line with both a debit and a credit is refused.
        Assert.Contains("*Credit/Debit Amount", Html(Call(Grid, Batch(Daily(rent, "5", "5", "0")), P + "date_", "2025-03-01")));
        // a line's amount changed in the grid is stored: the entry balances
        Assert.Equal("100|100", Summaries(Call(Grid, Update(Sql("select max(no_) from tr_p_temps where cus_id=-3 and out=90"), Daily("-3", "0", "100", "0")), P + "date_", "2025-03-01")));

        // a dollar line on a day without a rate asks for the rate of the dollar by its name
        r = Call(Grid, Batch(Daily("-20", "0", "10", "1")), P + "date_", "1999-06-01");
        Assert.Equal("دولار أمريكي", Cp(r, "cp_add_curr"));
        Assert.Equal("1999-06-01", Cp(r, "cp_add_curr_date"));

        // 10 dollars balance 40 riyals on a day the rate is 4 (3.75 before it); the balanced entry goes to the licence check
        Sql("insert into currency_price(curr_id,f_date,price) select 1,'2090-01-01',4 where not exists (select 1 from currency_price where curr_id=1 and f_date='2090-01-01')");
        site.Get("/pages/add_daily.aspx?id=0");
        // 10 dollars at 4 = 40, balancing the 40 debit.
        r = Call(Grid, Batch(Daily(rent, "40", "0", "0"), Daily("-20", "0", "10", "1")), P + "date_", "2090-02-01");
        Assert.Equal("40|40", Summaries(r));
        Assert.Equal("/pages/contact_us.aspx", Call(Panel, "1", P + "date_", "2090-02-01")["redirect"]);
        Call(Panel, "2", P + "date_", "2025-03-01");   // the date changed: the lines take the rate of the new date
        Assert.Equal("3.75", Sql("select curr_price::float from tr_p_temps where curr_id=1 and cus_id=-20 and out=10 order by no_ desc limit 1"));
    }

    [Fact]
    public void A_stored_journal_entry_is_listed_opened_printed_and_deleted()
    {
        string rent = Account("Rent", 42);
        site.Get("/pages/add_daily.aspx?id=0");
        Call(Grid, Batch(Daily(rent, "75", "0", "0"), Daily("-3", "0", "75", "0")), P + "date_", "2025-03-02", P + "remarks", "March");
        // stored as bill_save stores it: the lines of the working copy
        string session = Sql("select session_id from tr_p_temps where cus_id=" + rent), entry = Sql("select p_id from tr_p_temps where cus_id=" + rent);
        // bill_id -2 is what the journal list shows and its delete removes.
        Sql(@"insert into transactions(p_id,p_amount,p_remarks,p_ref_no,cus_id,out,""in"",curr_id,p_curr_id,bill_id,remarks,date_,p_date,curr_price,p_curr_price,user_id,r_user_id,comp_id)
select p_id,75,p_remarks,p_ref_no,cus_id,out,in_,curr_id,p_curr_id,-2,remarks,date_,p_date,curr_price,p_curr_price,user_id,0,1 from tr_p_temps where session_id='" + session + "'");

        site.Get("/pages/report_daily.aspx");
        string row = Row("p_id", entry);
        Assert.Matches("<td>2025-03-02</td><td>75 ?</td><td>ريال سعودي</td><td>March</td>$", Cells("p_id", entry));
        // custom:1 with the row focused loads the entry, and the editor is then opened by a GET.
        site.Callback(Grid, "custom:1", Grid, row + "|0");
        site.Get("/pages/add_daily.aspx");
        Assert.Contains("value=\"March\"", site.Html);
        Assert.Contains("<option value=\"" + rent + "\" selected>", site.Html);
        Assert.Matches("class=\"dx-summary\">75 ?<", site.Html);

        site.Get("/pages/report_daily.aspx");
        Toolbar("/pages/report_daily.aspx", "Print", row);
        string printed = PdfText("/pages/print_daily.aspx");
        Assert.Contains(AccountName(rent).Substring(5), printed);
        Assert.Contains("75", printed);

        site.Get("/pages/report_daily.aspx");
        site.Callback(Grid, "delete:{\"keys\":{\"p_id\":" + entry + "}}");
        Assert.Equal("0", Sql("select count(*) from transactions where bill_id=-2 and p_id=" + entry));
    }

    // an opening entry stored as the editor's add stores it: the account in cus_id, "in" 1 debit / -1 credit, against fund_id
    static string StoreOpening(string account, string side, int amount) =>
        Sql("insert into transactions(cus_id,date_,\"in\",out,remarks,bill_id,fund_id,curr_id,r_user_id,user_id,comp_id) values(" + account + ",'2025-01-01'," + side + "," + amount
            + ",'',-1,(select id from customers where name='الأرصدة الافتتاحية' and comp_id=1),0,0,0,1) returning id");

    [Fact]
    public void Opening_debits_and_credits_list_on_their_sides_in_the_editor_the_list_and_the_statement()
    {
        string customer = Account("Opening", 122);
        site.Get("/pages/add_open_tr.aspx");
        Assert.Contains(">الأرصدة الافتتاحية</a>", site.Html);
        string fund = "{\"cbVal\":\"الأرصدة الافتتاحية\"}";
        Assert.Equal("/pages/contact_us.aspx", Call(Panel, "1", P + "acc_name", customer, P + "amount", "300", P + "hf", fund)["redirect"]);
        // Typed text with no chosen account sends that text to the add-account popup.
        Assert.Equal("Nobody", Cp(Call(Panel, "1", P + "acc_name", "", P + "acc_name$T", "Nobody", P + "amount", "5", P + "hf", fund), "cp_add_account"));
        // With nothing typed the reply has no error key.
        Assert.DoesNotContain("error", Call(Panel, "1", P + "acc_name", "", P + "acc_name$T", "", P + "amount", "5", P + "hf", fund).Keys);   // no account chosen
        // a new counter account from the fund popup's button (a postback) becomes the fund; the chosen account stays
        string partner = "Partner " + Guid.NewGuid().ToString("N").Substring(0, 6);
        // btn:0 on account_money posts the new name, which is expected to get parent 211.
        site.Post("/pages/add_open_tr.aspx", Form("__EVENTTARGET", P + "account_money", "__EVENTARGUMENT", "btn:0", P + "account_money", partner, P + "acc_name", customer));
        Assert.Equal("211", Sql("select acc_p_id from customers where name='" + partner + "'"));
        Assert.Contains(">" + partner + "</a>", site.Html);
        Assert.Contains("<option value=\"" + customer + "\" selected>", site.Html);

        string debit = StoreOpening(customer, "1", 300), credit = StoreOpening(customer, "-1", 120);
        string rows = Html(Call(Grid, "custom:" + customer, P + "acc_name", customer));
        Assert.Matches("<td>2025-01-01</td><td>300 ?</td><td>0 ?</td>", rows);
        Assert.Matches("<td>2025-01-01</td><td>0 ?</td><td>120 ?</td>", rows);
        // the statement: debit 300, credit 120, balance 180; the counter account the other way round
        Assert.Equal("300|0|300 0|120|180", Sql("select string_agg(cr::float||'|'||db::float||'|'||bal::float, ' ' order by id) from get_account_det(" + customer + ",1,'%','%')"));
        // -13 sees the same two rows with their sides swapped.
        Assert.Equal("0|300 120|0", Sql("select string_agg(cr::float||'|'||db::float, ' ' order by id) from get_account_det(-13,1,'%','%') where id in (" + debit + "," + credit + ")"));

        // the list: Edit opens the credit in the editor, whose save and delete stop at the licence check
        site.Get("/pages/report_opening.aspx");
        Assert.Matches("^<td>" + AccountName(customer) + "</td><td>2025-01-01</td><td>0 ?</td><td>120 ?</td>", Cells("id", credit));
        Toolbar("/pages/report_opening.aspx", "Edit", Row("id", credit));
        Assert.Equal("/pages/add_open_tr.aspx", site.Path);
        Assert.Contains("value=\"-1\" checked", site.Html);
        Assert.Contains("value=\"120\"", site.Html);
        // -100 (a save with 130) and -400 (a delete) both end at the licence page.
        Assert.Equal("/pages/contact_us.aspx", Call(Panel, "-100", P + "amount", "130")["redirect"]);
        Assert.Equal("/pages/contact_us.aspx", Call(Panel, "-400")["redirect"]);

        // the editor's grid deletes a row without the licence; the list deletes through its data source
        Assert.DoesNotMatch("<td>300 ?</td>", Html(Call(Grid, "delete:{\"keys\":{\"id\":" + debit + "}}")));
        site.Get("/pages/report_opening.aspx");
        site.Callback(Grid, "delete:{\"keys\":{\"id\":" + credit + "}}");
        Assert.Equal("0", Sql("select count(*) from transactions where id in (" + debit + "," + credit + ")"));
    }
}
