using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

// Sales and purchase bills: the editor (pages/add_bill.aspx, bill_edit) up to the licence check, the bills stored as its
// save stores them, their ledger legs, the bills list (open, print, delete), the journal popup and the e-invoice QR.
public class BillsTests
{
    const string P = "ctl00$Content$uc_test$";
    const string Panel = P + "ASPxCallbackPanel1", Grid = P + "ASPxGridView1";
    readonly Site site = new Site();

    /// <summary>
    /// xUnit makes a new instance per test, so each test logs in afresh.
    /// </summary>
    public BillsTests() { site.Login("admin", "admin"); }

    static string Sql(string q) => Site.Db().excute_query(q);
    /// <summary>
    /// Six hex characters keep names apart across runs against the same database.
    /// </summary>
    static string Name(string prefix) => prefix + " " + Guid.NewGuid().ToString("N").Substring(0, 6);

    // an item sold by the piece (base unit) and the carton of 12, with a sale price per piece
    static string Item(string name, decimal price)
    {
        string id = Sql("insert into items(name,item_type_id,unit_id,comp_id,o_br_id) values('" + name + "',1,(select id from units where name='حبة'),1,1) returning id");
        Sql("insert into unit_item(item_id,unit_id,u_val) values(" + id + ",(select id from units where name='كرتون'),12)");
        Sql("insert into item_price(item_id,unit_id,sls_u_price) values(" + id + ",(select id from units where name='حبة')," + price + ")");
        return id;
    }

    // a bill stored as bill_save stores it: the bills row, then its lines (per base unit, as items_temp holds them)
    static string StoreBill(int trType, int billType, int isBack, string cusId, decimal amount, decimal dAmount, decimal tax, decimal cost2, decimal paid, params string[] lines)
    {
        // The id is taken as max + 1 before the insert, so two bills stored at once would collide.
        string id = Sql("select COALESCE(max(id),0)+1 from bills");
        Sql(string.Format(@"insert into bills(id,tr_type,date_,due_date,amount,discount_id,d_amount,d_val,tax_amount,cus_id,tran_status,bill_type,bill_no2,remarks,
curr_id,br_id,cash_id,is_back,bill_no,comp_id,user_id,r_user_id,param2,cc_cus_id,time_,cost2,cost_id,paid_amount)
values({0},{1},date('2025-03-01'),date('2025-03-01'),{2},1,{3},{3},{4},{5},'2',{6},'{0}','',0,1,(select id from customers where name='الصندوق' and comp_id='1'),
{7},0,1,0,0,'',null,'10:00:00',{8},-24,{9})", id, trType, amount, dAmount, tax, cusId ?? "Null", billType, isBack, cost2, paid));
        foreach (string line in lines)   // item, unit, qty, u_val, price per base unit, tax_id, t_val, d_val
        {
            string[] v = line.Split(',');
            // A purchase (tr_type 2) keeps its per-piece price in cost_price, a sale in
            // sls_u_price.
            Sql(string.Format(@"insert into bill_transactions(bill_id,item_id,item_type_id,qty,qty_t,qty_pr,{0},curr_id,remark,unit_id,u_val,base_unit,tax_id,t_val,discount_id,d_val,tax_type_id,e_date,u_cost2)
values({1},{2},1,{4},{4},{4},{6},0,'',(select id from units where name='{3}'),{5},1,{7},{8},1,{9},1,null,0)", trType == 2 ? "cost_price" : "sls_u_price", id, v[0], v[1], v[2], v[3], v[4], v[5], v[6], v[7]));
        }
        return id;
    }

    // what a browser posts with a callback: the page's inputs and chosen options, the given fields over them
    string[] Form(params string[] over)
    {
        Dictionary<string, string> form = new Dictionary<string, string>();
        foreach (Match m in Regex.Matches(site.Html, "<input([^>]*)>"))
        {
            Match name = Regex.Match(m.Groups[1].Value, " name=\"([^\"]*)\""), value = Regex.Match(m.Groups[1].Value, " value=\"([^\"]*)\"");
            // As a browser does, a checkbox or radio is posted only when checked.
            if (name.Success && (!Regex.IsMatch(m.Groups[1].Value, "type=\"(checkbox|radio)\"") || m.Groups[1].Value.Contains(" checked")))
                form[WebUtility.HtmlDecode(name.Groups[1].Value)] = WebUtility.HtmlDecode(value.Groups[1].Value);
        }
        foreach (Match m in Regex.Matches(site.Html, "<select name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
            form[WebUtility.HtmlDecode(m.Groups[1].Value)] = WebUtility.HtmlDecode(Regex.Match(m.Groups[2].Value, "<option value=\"([^\"]*)\" selected").Groups[1].Value);
        // Overrides come as name, value pairs. An odd count throws.
        for (int i = 0; i < over.Length; i += 2) form[over[i]] = over[i + 1];
        // The form is flattened back to name, value, name, value… for the post.
        return form.SelectMany(f => new[] { f.Key, f.Value }).ToArray();
    }

    Dictionary<string, object> Call(string id, string param, params string[] over) => site.Callback(id, param, Form(over));

    /// <summary>
    /// Every line is sent as an insert, with nothing to update or delete.
    /// </summary>
    static string Batch(params string[] rows) => "{\"insert\":[" + string.Join(",", rows) + "],\"update\":[],\"delete\":[]}";
    static string Line(string item, string unit, string qty, string price, string tax) =>
        "{\"item_id\":\"" + item + "\",\"unit_id\":\"" + unit + "\",\"qty\":\"" + qty + "\",\"item_price\":\"" + price + "\",\"tax_id\":\"" + tax + "\",\"remark\":\"\"}";
    /// <summary>
    /// Footer order is subtotal, VAT, discount, other cost, net, as in "150, 18, 15, 5, 158".
    /// </summary>
    static string Footer(Dictionary<string, object> r) => Regex.Match((string)r["html"], @"footer_bill_show\(\[([^\]]*)\]\)").Groups[1].Value;

    [Fact]
    public void The_editor_builds_a_sale_of_two_lines_and_its_save_stops_at_the_licence_check()
    {
        string pen = Item(Name("قلم"), 5), book = Item(Name("دفتر"), 10);
        string customer = Name("عميل"), phone = "05" + new Random().Next(10000000, 99999999);
        Sql("insert into customers(name,acc_p_id,comp_id,acc_no,gsm) values('" + customer + "',122,1,get_acc_no(122,1),'" + phone + "')");
        site.Get("/pages/add_bill.aspx?t=1&id=0");
        Assert.Contains("فاتورة بيع", site.Html);
        Assert.Contains(">الصندوق</a>", site.Html);

        // the units of an item (h_item_id), then the price of a carton (hf cpVal = -1|item|unit): 12 pieces at 5
        Dictionary<string, object> r = Call(Grid, "editor:{\"field\":\"unit_id\",\"keys\":null,\"value\":null,\"param\":\"filter:\"}", P + "h_item_id", "{\"cbVal\":" + pen + "}");
        Assert.Contains("<option value=\"كرتون\">", (string)r["html"]);
        // cbVal -1 with cpVal "-1|item|unit" asks for the price of that unit of that item.
        r = Call(Grid, "editor:{\"field\":\"unit_id\",\"keys\":null,\"value\":\"كرتون\",\"param\":\"filter:\"}", P + "h_item_id", "{\"cbVal\":-1}", P + "hf", "{\"cpVal\":\"-1|" + pen + "|كرتون\"}");
        Assert.Equal(60, Convert.ToInt32(((Dictionary<string, object>)r["cp"])["cpPrice"]));

        // two lines through the grid's batch (callback 10): 2 cartons at 60 with VAT 15%, 3 books at 10 without tax
        r = Call(Panel, "10", Grid + "$batch", Batch(Line(pen, "كرتون", "2", "60", "1"), Line(book, "حبة", "3", "10", "-1")));
        // 2 × 60 + 3 × 10 = 150. VAT is 15% of the 120 only, so 18, and 150 + 18 = 168.
        Assert.Equal("150, 18, 0, 0, 168", Footer(r));
        string session = Sql("select session_id from items_temp where item_id=" + pen);
        // items_temp holds the carton line per piece: 60 / 12 = 5, with u_val 12.
        Assert.Equal("5|12|18", Sql("select price::numeric(9,2)::float||'|'||u_val::int||'|'||t_val::float from items_temp where item_id=" + pen));

        // a discount of 10% is spread over the lines (callback 2), the cash given shows the change (callback 11)
        r = Call(Panel, "2", P + "discount", "10", P + "discount_type", "0");
        // 10% of 150 is 15 and the VAT stays 18, so the net is 150 + 18 − 15 = 153.
        Assert.Equal("150, 18, 15, 0, 153", Footer(r));
        // The 15 is spread in proportion: 12 on the 120 line, 3 on the 30 line.
        Assert.Equal("12|3", Sql("select string_agg(d_val::float::text,'|' order by no_) from items_temp where session_id='" + session + "'"));
        r = Call(Panel, "11", P + "discount", "10", P + "discount_type", "0", P + "c_amount", "200");
        // The change is 200 − 153 = 47.
        Assert.Contains("الباقي : 47", (string)r["html"]);

        // a customer found by phone
        r = Call(P + "cus_name", "filter:" + phone);
        Assert.Contains(">" + customer + "</option>", (string)r["html"]);

        // the save is refused to the licence page and stores nothing
        string bills = Sql("select count(*) from bills");
        r = Call(Panel, "1", P + "discount", "10", P + "discount_type", "0");
        // The refusal comes as a redirect. The count check shows nothing was stored before it.
        Assert.Equal("/pages/contact_us.aspx", r["redirect"]);
        Assert.Equal(bills, Sql("select count(*) from bills"));

        // the branch emptied: the balance read fails on the request itself, and the site stays up
        site.Post(site.Path, "__CALLBACKID", Panel, "__CALLBACKPARAM", "7", P + "br_name", "");
        // This gives a failing request time to take the site down if it would.
        System.Threading.Thread.Sleep(1000);
        Assert.Contains("فاتورة بيع", site.Get("/pages/add_bill.aspx?t=1&id=0").Content.ReadAsStringAsync().Result);
    }

    [Fact]
    public void The_editor_refuses_a_quantity_above_stock_and_sends_an_unknown_item_to_the_add_item_popup()
    {
        string pen = Item(Name("قلم"), 5);
        // With sys_conf 7 at 0 the editor checks stock. The finally puts back 1.
        Sql("update sys_conf set value_='0' where id=7");
        try
        {
            site.Get("/pages/add_bill.aspx?t=1&id=0");
            Dictionary<string, object> r = Call(Panel, "10", Grid + "$batch", Batch(Line(pen, "حبة", "5", "5", "-1")));
            Assert.Contains("الكمية المتاحة : 0", (string)r["html"]);
            // A refused line never reaches items_temp.
            Assert.Null(Sql("select no_ from items_temp where item_id=" + pen));

            // bought 10 at 4: 5 can be sold; a purchase's default price is the last purchase cost (a carton 48)
            StoreBill(2, 1, 0, null, 40, 0, 0, 0, 0, pen + ",حبة,10,1,4,-1,0,0");
            site.Get("/pages/add_bill.aspx?t=1&id=0");
            System.Threading.Thread.Sleep(500);
            Call(Panel, "10", Grid + "$batch", Batch(Line(pen, "حبة", "5", "5", "-1")));
            Assert.NotNull(Sql("select no_ from items_temp where item_id=" + pen));
            site.Get("/pages/add_bill.aspx?t=2&id=0");
            Assert.Contains("فاتورة شراء", site.Html);
            Assert.Contains("<label>المورد</label>", site.Html);
            r = Call(Grid, "editor:{\"field\":\"unit_id\",\"keys\":null,\"value\":\"كرتون\",\"param\":\"filter:\"}", P + "h_item_id", "{\"cbVal\":-1}", P + "hf", "{\"cpVal\":\"-1|" + pen + "|كرتون\"}");
            Assert.Equal(48, Convert.ToInt32(((Dictionary<string, object>)r["cp"])["cpPrice"]));
        }
        finally { Sql("update sys_conf set value_='1' where id=7"); }

        // a name that is no item opens the add-item popup, which stores it
        string name = Name("ممحاة");
        // The callback parameter is the typed name itself.
        Dictionary<string, object> add = Call(Panel, name);
        Assert.Equal(name, ((Dictionary<string, object>)add["cp"])["cp_add_item"]);
        Call(P + "add_item$ASPxCallbackPanel2", "1", P + "add_item$acc_name_add", name, P + "add_item$acc_parent_add", "1");
        Assert.Equal("1", Sql("select count(*) from items where comp_id=1 and name='" + name + "'"));
    }

    // debit = credit over a bill's legs, and its legs as account:signed amount
    static void AssertLegs(string bill, string legs)
    {
        // out*"in" is a leg's signed amount, so a zero sum means debit equals credit.
        Assert.Equal("0", Sql("select sum(out*\"in\")::float from transactions where bill_id=" + bill));
        // Legs are ordered by account, then by signed amount, so an account with two legs still
        // gives one fixed string.
        Assert.Equal(legs, Sql("select string_agg(cus_id||':'||(out*\"in\")::float, ' ' order by cus_id, out*\"in\") from transactions where bill_id=" + bill));
    }

    [Fact]
    public void A_stored_bill_posts_balanced_ledger_legs_that_follow_its_changes()
    {
        string pen = Item(Name("قلم"), 5);
        string supplier = Sql("insert into customers(name,acc_p_id,comp_id,acc_no) values('" + Name("مورد") + "',221,1,get_acc_no(221,1)) returning id");
        // cash sale 2 cartons at 60 + 15% VAT, discount 15, other cost 5: cash 158, discount 15 / sales 150, VAT 18, other cost 5
        string sale = StoreBill(1, 1, 0, null, 158, 15, 18, 5, 0, pen + ",كرتون,2,12,5,1,18,15");
        // The sales leg follows the bill's totals, not its lines: 158 + 15 − 18 − 5 = 150.
        AssertLegs(sale, "-24:-5 -7:15 -6:-18 -4:-150 -3:158");
        // credit purchase of 115 (VAT 15) with 40 paid: purchases 100, VAT 15 / supplier 115; supplier 40 / cash 40
        string buy = StoreBill(2, 2, 0, supplier, 115, 0, 15, 0, 40, pen + ",حبة,25,1,4,1,15,0");
        // Purchases are 115 − 15 VAT = 100, and the 40 paid is a second pair of legs on the
        // supplier.
        AssertLegs(buy, "-6:15 -5:100 -3:-40 " + supplier + ":-115 " + supplier + ":40");
        // a cash return of the sale reverses it
        string back = StoreBill(1, 1, 1, null, 158, 15, 18, 5, 0, pen + ",كرتون,2,12,5,1,18,15");
        AssertLegs(back, "-24:5 -7:-15 -6:18 -4:150 -3:-158");

        // the editor's poke after a save reposts; a changed bill reposts its new amounts; a deleted one takes its legs along
        Sql("update bills set cost2=cost2,d_amount=d_amount where id=" + sale);
        Sql("update bills set amount=163, cost2=10 where id=" + sale);
        // 150 − 15 + 18 + 10 = 163, so only the cash and other-cost legs move.
        AssertLegs(sale, "-24:-10 -7:15 -6:-18 -4:-150 -3:163");
        Sql("delete from bills where id=" + buy);
        Assert.Equal("0", Sql("select count(*) from transactions where bill_id=" + buy));
    }

    [Fact]
    public void The_bills_list_opens_prints_shows_the_journal_of_and_deletes_a_stored_bill()
    {
        string penName = Name("Pen"), pen = Item(penName, 5), book = Item(Name("دفتر"), 10);
        // Each line takes 7.5 of discount, 15 in all, matching the bill's d_amount.
        string sale = StoreBill(1, 1, 0, null, 158, 15, 18, 5, 0, pen + ",كرتون,2,12,5,1,18,7.5", book + ",حبة,3,1,10,-1,0,7.5");
        site.Get("/pages/report_bills.aspx?t=1");
        Assert.Contains("data-keys=\"{&quot;id&quot;:" + sale + "}\"", site.Html);
        Assert.Contains("class=\"dx-summary\">", site.Html);
        // data-vi is the row's visible index, which the toolbar post sends as "row|0".
        int row = int.Parse(Regex.Match(site.Html, "<tr data-vi=\"(\\d+)\" data-keys=\"{&quot;id&quot;:" + sale + "}\"").Groups[1].Value);

        // Edit opens it in the editor with its lines and totals; its journal popup lists its legs
        site.Post("/pages/report_bills.aspx?t=1", "__EVENTTARGET", Grid, "__EVENTARGUMENT", "toolbar:Edit", Grid, row + "|0");
        Assert.Equal("/pages/add_bill.aspx?t=1", site.Path);
        Assert.Contains("footer_bill_show([150, 18, 15, 5, 158])", site.Html);
        string journal = (string)site.Callback(P + "keyboard$ASPxCallbackPanel_bill_info", "")["html"];
        Assert.Contains("<td>المبيعات</td><td>ريال سعودي</td><td>0</td><td>150</td>", journal);
        Assert.Contains("<td>الصندوق</td><td>ريال سعودي</td><td>158</td><td>0</td>", journal);

        // Print (sys_conf 10 = 0) sends to print_bill.aspx, whose PDF holds the bill's lines
        site.Get("/pages/report_bills.aspx?t=1");
        site.Post("/pages/report_bills.aspx?t=1", "__EVENTTARGET", Grid, "__EVENTARGUMENT", "toolbar:Print", Grid, row + "|0");
        Assert.Contains("\"cp_redirect_url\":\"print_bill.aspx\"", site.Html);
        // The book line comes to 3 × 1000/3, printed as 1,000.
        Sql("update bill_transactions set sls_u_price=1000/3.0 where bill_id=" + sale + " and item_id=" + book);   // the books at a third of 1000
        string pdf = System.IO.Path.GetTempFileName();
        byte[] bytes = site.Get("/pages/print_bill.aspx").Content.ReadAsByteArrayAsync().Result;
        System.IO.File.WriteAllBytes(pdf, bytes);
        // Anything written after %%EOF would make this fail.
        Assert.EndsWith("%%EOF", Encoding.ASCII.GetString(bytes).TrimEnd());   // nothing after the PDF's end
        Process text = Process.Start(new ProcessStartInfo("pdftotext", pdf + " -") { RedirectStandardOutput = true, UseShellExecute = false, StandardOutputEncoding = Encoding.UTF8 });
        string printed = text.StandardOutput.ReadToEnd();
        Assert.Contains(penName, printed);
        // 2 × 60 + 15% VAT = 138.
        Assert.Contains("138", printed);   // 2 cartons at 60 with 15% VAT
        Assert.Contains("1,000", printed);   // 3 books: rounded to the configured 2 decimals and grouped

        // Delete removes it with its lines and legs
        site.Get("/pages/report_bills.aspx?t=1");
        site.Callback(Grid, "delete:{\"keys\":{\"id\":" + sale + "}}");
        Assert.Equal("0|0|0", Sql("select (select count(*) from bills where id=" + sale + ")||'|'||(select count(*) from bill_transactions where bill_id=" + sale + ")||'|'||(select count(*) from transactions where bill_id=" + sale + ")"));
    }

    [Fact]
    public void The_bills_list_prints_a_stored_bill_on_the_server_printer()
    {
        // sys_conf 10 = 1: ReceiptPrint on the printer sys_conf 9 names, here CUPS's virtual PDF printer writing ~/PDF
        string pen = Name("قلم"), bill = StoreBill(1, 1, 0, null, 57.5m, 0, 7.5m, 0, 0, Item(pen, 5) + ",حبة,10,1,5,1,7.5,0");
        // CUPS's virtual PDF printer writes into ~/PDF, so a new file there counts as one print.
        string dir = System.IO.Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
        Func<int> printed = () => System.IO.Directory.Exists(dir) ? System.IO.Directory.GetFiles(dir).Length : 0;
        int before = printed();
        Sql("update sys_conf set value_='1' where id=10");
        Sql("update sys_conf set value_='PDF' where id=9");
        Sql("update companies set logo=decode('89504e470d0a1a0a0000000d4948445200000002000000010806000000f4227f8a0000000e49444154789c63f8cfc0f01f840111f703fde3c5f5ef0000000049454e44ae426082','hex') where id=1");   // a logo of 2 by 1 pixels
        try
        {
            site.Get("/pages/report_bills.aspx?t=1");
            string row = Regex.Match(site.Html, "<tr data-vi=\"(\\d+)\" data-keys=\"{&quot;id&quot;:" + bill + "}\"").Groups[1].Value;
            site.Post("/pages/report_bills.aspx?t=1", "__EVENTTARGET", Grid, "__EVENTARGUMENT", "toolbar:Print", Grid, row + "|0");
            // This polls every 200 ms for up to 30 s.
            for (int i = 0; i < 150 && printed() == before; i++) System.Threading.Thread.Sleep(200);
            // Exactly one new file means a single print.
            Assert.Equal(before + 1, printed());
            // the receipt's text holds the line's item (its Latin part) and the net
            string file = new System.IO.DirectoryInfo(dir).GetFiles().OrderBy(f => f.LastWriteTime).Last().FullName;
            // The file may still be growing. This waits up to 10 s for its %%EOF.
            for (int i = 0; i < 50 && !System.IO.File.ReadAllText(file).TrimEnd().EndsWith("%%EOF"); i++) System.Threading.Thread.Sleep(200);
            Process text = Process.Start(new ProcessStartInfo("pdftotext", file + " -") { RedirectStandardOutput = true, UseShellExecute = false, StandardOutputEncoding = Encoding.UTF8 });
            string receipt = text.StandardOutput.ReadToEnd();
            // The last six characters of a Name are Latin hex from the Guid.
            Assert.Contains(pen.Substring(pen.Length - 6), receipt);
            // 10 pieces at 5 = 50, plus 7.5 VAT.
            Assert.Contains("57.5", receipt);
            // the logo, twice as wide as high, is centred whole in the square box the receipt leaves for it
            byte[] logo = site.Get("/UploadFiles/logo.jpg").Content.ReadAsByteArrayAsync().Result;
            Assert.Equal(BitConverter.ToString(logo, 16, 4), BitConverter.ToString(logo, 20, 4));
        }
        finally
        {
            // Logo and printer settings are restored even when an assert fails, since later tests
            // share them.
            Sql("update companies set logo=null where id=1");
            Sql("update sys_conf set value_='0' where id=10");
            Sql("update sys_conf set value_='' where id=9");
        }
    }

    [Fact]
    public void The_QR_of_a_bill_holds_seller_vat_number_time_total_and_tax_as_TLV()
    {
        // The bill has no lines, so the QR is built from the bills row alone.
        string sale = StoreBill(1, 1, 0, null, 158, 15, 18, 5, 0);
        byte[] qr = Site.Db().generate_qr("1", sale, "1");
        List<string> values = new List<string>();
        // Each QR field is a tag byte, a one-byte length and that many UTF-8 bytes, so the step is
        // 2 + length. A value longer than 255 bytes cannot be held.
        for (int i = 0; i < qr.Length; i += 2 + qr[i + 1])
        {
            // Tags run 1, 2, 3… in order, with no gaps and no repeats.
            Assert.Equal(values.Count + 1, qr[i]);
            values.Add(Encoding.UTF8.GetString(qr, i + 2, qr[i + 1]));
        }
        Assert.Equal(new[] { "شركة محاسب", "300000000000003", "2025-03-01 10:00:00", "158", "18" }, values);
    }

    [Fact]
    public void A_saved_sale_gets_its_e_invoice_xml_which_the_list_links_for_download()
    {
        string pen = Item(Name("قلم"), 5);
        string sale = StoreBill(1, 1, 0, null, 138, 0, 18, 0, 0, pen + ",كرتون,2,12,5,1,18,0", pen + ",حبة,1,1,5,-1,0,0");
        // what bill_edit runs after a save with sys_conf 18 = 1 (20: the previous invoice's hash)
        DB.fun f = Site.Db();
        // An empty previous-invoice hash. The save must then store a new one there.
        Sql("update sys_conf set value_='' where id=20");
        // This climbs from the test assembly's folder to the web project.
        string root = System.IO.Path.GetFullPath(System.IO.Path.GetDirectoryName(typeof(BillsTests).Assembly.Location) + "/../../../../web/");
        List<string> conf = System.IO.File.ReadAllLines(root + "conf/vat_config.txt").ToList();
        System.Data.DataTable dt = f.get_bill_info_qr("1", sale, "1");
        invoice_item[] items = f.get_bill_info_items("1", sale, "1");
        new ubl_xml().Create_ubl_simple(dt, "", "شركة محاسب", "300000000000003", "2025-03-01", "10:00:00", Guid.NewGuid().ToString(), "SAR", "1", conf, "1", "cus1",
            0, 18, decimal.Parse(dt.Rows[0]["tax_per"].ToString()), 120, items, root + "UploadFiles/", null, f);
        // The generator records the XML file name on the bill.
        string file = Sql("select xml_file from bills where id=" + sale);
        Assert.EndsWith("_signed.xml", file);
        string xml = System.IO.File.ReadAllText(root + "UploadFiles/" + file);
        Assert.Contains("<cbc:ID>" + sale + "</cbc:ID>", xml);
        Assert.Contains("<cbc:TaxAmount currencyID=\"SAR\">18</cbc:TaxAmount>", xml);
        Assert.NotEqual("", Sql("select value_ from sys_conf where id=20"));

        // With sys_conf 18 at 1, the list shows download links. The finally restores 0.
        Sql("update sys_conf set value_='1' where id=18");
        try
        {
            site.Get("/pages/report_bills.aspx?t=1");
            Assert.Contains("download_.aspx?name=XML&amp;fid=" + file, site.Html);
            // its print is titled a simplified tax invoice: the cash customer has no VAT number
            site.Post("/pages/report_bills.aspx?t=1", "__EVENTTARGET", Grid, "__EVENTARGUMENT", "toolbar:Print", Grid, Regex.Match(site.Html, "<tr data-vi=\"(\\d+)\" data-keys=\"{&quot;id&quot;:" + sale + "}\"").Groups[1].Value + "|0");
            string pdf = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllBytes(pdf, site.Get("/pages/print_bill.aspx").Content.ReadAsByteArrayAsync().Result);
            // FormKC folds the Arabic presentation forms that pdftotext may print back into base
            // letters, so the plain word can match.
            Assert.Contains("مبسطة", Process.Start(new ProcessStartInfo("pdftotext", pdf + " -") { RedirectStandardOutput = true, UseShellExecute = false, StandardOutputEncoding = Encoding.UTF8 }).StandardOutput.ReadToEnd().Normalize(NormalizationForm.FormKC));
            Assert.Equal(xml, site.Get("/pages/download_.aspx?name=XML&fid=" + file + "&&id=" + sale).Content.ReadAsStringAsync().Result);
        }
        finally { Sql("update sys_conf set value_='0' where id=18"); }
    }
}
