/*
 * These tests drive the master-data pages the way a browser would. They load a page with site.Get,
 * send grid and panel callbacks with site.Callback, or post toolbar commands with site.Post, and
 * then read the stored rows back with direct SQL through db. xUnit builds a new instance for each
 * test, so the constructor seeds a fresh company, branch, item type and user and signs that user
 * in before any page is loaded. AddItem and Workbook seed data outside the pages, Units formats an
 * item's units for exact comparison, and Eventually waits for changes that the server writes after
 * a callback has already returned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using NPOI.XSSF.UserModel;
using Xunit;

// Master data: items and their units and labels, item units, item prices, currencies and rates, the Excel import of items.
// Each test works in a company of its own (a branch, the item type 'عام', a user signed in to it), posted in the company
// combo, so what other tests store does not shift its grids' pages.
public class MasterDataTests
{
    /// <summary>
    /// Uc is the name prefix of the controls inside the page's user control. Grid is the full name
    /// of the page's main grid, which every callback and toolbar post targets.
    /// </summary>
    const string Uc = "ctl00$Content$uc_test$", Grid = Uc + "ASPxGridView1";
    /// <summary>
    /// Company is a name/value pair that is appended to callbacks and posts so that the page's
    /// company combo selects this test's company.
    /// </summary>
    readonly string[] Company;
    readonly string comp, branch, type;
    readonly Site site = new Site();
    readonly DB.fun db = Site.Db();

    public MasterDataTests()
    {
        comp = Sql("insert into companies (name) values ('" + Unique("شركة الأصناف") + "') returning id");
        branch = Sql("insert into branches (name, comp_id) values ('فرع الأصناف', " + comp + ") returning id");
        type = Sql("insert into item_type (name, comp_id) values ('عام', " + comp + ") returning id");
        // The eight random hex characters keep the user name apart from users left by earlier
        // runs. crypt with gen_salt('bf') stores the password as a bcrypt hash, which is what the
        // login checks against.
        string user = "md" + Guid.NewGuid().ToString("N").Substring(0, 8);
        db.excute_query_update_del("insert into users (name, pwd, role_id, br_id, comp_id) values ('" + user + "', crypt('pw', gen_salt('bf')), 0, " + branch + ", " + comp + ")");
        Company = new[] { Uc + "ASPxComboBox1", comp };
        // Login comes last so that the session belongs to a user of the company that has just been
        // created.
        site.Login(user, "pw");
    }

    /// <summary>
    /// The six-character GUID suffix makes names unique across runs, so a test can find its row
    /// with "name = '...'".
    /// </summary>
    static string Unique(string name) => name + " " + Guid.NewGuid().ToString("N").Substring(0, 6);
    string Sql(string query) => db.excute_query(query);
    static string Html(Dictionary<string, object> result) => (string)result["html"];

    // an item of the test's company as the items grid stores it (the base unit's row comes from the trigger), with a second unit
    string AddItem(string name, int unit, int secondUnit = 0, decimal factor = 0)
    {
        // The format placeholders are out of order: {0} is the name, {2} the type, {1} the unit,
        // {3} the company and {4} the branch. The opening quantity and cost are both zero.
        string id = Sql(string.Format("insert into items (name, item_type_id, is_active, unit_id, o_qty, o_cost, o_date, comp_id, o_br_id) values ('{0}', {2}, 1, {1}, 0, 0, '2024-01-01', {3}, {4}) returning id", name, unit, type, comp, branch));
        // A secondUnit of 0 (the default) adds no second unit. Otherwise the factor is stored
        // exactly as it is given, without the sign handling the pages apply.
        if (secondUnit > 0) db.excute_query_update_del(string.Format("insert into unit_item (item_id, unit_id, u_val) values ({0}, {1}, {2})", id, secondUnit, factor));
        return id;
    }

    /// <summary>
    /// For example this yields "1=1,2=12:CTN5". u_val is cast to float8 so that 12.0000 prints as
    /// 12, and rows are ordered by unit_id so the string is stable. ':' || barcode is null when
    /// barcode is null, so coalesce drops the suffix.
    /// </summary>
    string Units(string item) => Sql("select string_agg(unit_id || '=' || u_val::float8 || coalesce(':' || barcode, ''), ',' order by unit_id) from unit_item where item_id = " + item);

    // the items grid's row of an item once the test's company is chosen in the combo (its ValueChanged refreshes the grid)
    int RowOf(string id) => int.Parse(Regex.Match(Html(site.Callback(Grid, "refresh", Company)), "data-vi=\"(\\d+)\" data-keys=\"\\{&quot;id&quot;:" + id + ",").Groups[1].Value);

    /// <summary>
    /// This builds an xlsx entirely in memory with one sheet named "items". Every cell is written
    /// as a string, so "3" reaches the import as text, and rows may differ in length.
    /// </summary>
    static byte[] Workbook(params string[][] rows)
    {
        XSSFWorkbook book = new XSSFWorkbook();
        NPOI.SS.UserModel.ISheet sheet = book.CreateSheet("items");
        for (int r = 0; r < rows.Length; r++)
        {
            NPOI.SS.UserModel.IRow row = sheet.CreateRow(r);
            for (int c = 0; c < rows[r].Length; c++) row.CreateCell(c).SetCellValue(rows[r][c]);
        }
        MemoryStream stream = new MemoryStream();
        book.Write(stream);
        return stream.ToArray();
    }

    static void Eventually(Func<bool> condition)
    {
        // The loop polls up to 50 times at 100 ms intervals, about five seconds. The final Assert
        // checks the condition once more so that a timeout fails the test.
        for (int i = 0; i < 50 && !condition(); i++) Thread.Sleep(100);
        Assert.True(condition());
    }

    [Fact]
    public void Items_are_added_with_a_second_unit_their_units_listed_in_the_popup_and_exported()
    {
        site.Get("/pages/items.aspx");
        // The page's menu must link to each of the five master-data pages.
        foreach (string page in new[] { "items", "unit_item", "item_price", "excel_import", "currency" }) Assert.Contains("/pages/" + page + ".aspx", site.Html);
        // An empty name is refused, and the validation message comes back in the grid's html
        // instead of a new row.
        Assert.Contains("أدخل اسم الصنف", Html(site.Callback(Grid, "insert:{\"name\":\"\",\"item_type_id\":" + type + ",\"unit_id\":1}", Company)));

        string name = Unique("عصير");
        // The second unit's factor is sent as -12. The stored units below read 2=12, so the page
        // keeps its absolute value.
        string html = Html(site.Callback(Grid, "insert:{\"name\":\"" + name + "\",\"item_type_id\":" + type + ",\"unit_id\":1,\"unit_item_id\":2,\"unit_item_val\":-12,\"o_qty\":5,\"o_date\":\"2024-01-01\",\"is_active\":true}", Company));
        Assert.Contains("<td>" + name + "</td><td>عام</td><td>حبة</td><td></td><td>كرتون</td>", html);
        string id = Sql("select id from items where name = '" + name + "'");
        Assert.Equal("1=1,2=12", Units(id));

        site.Get("/pages/items.aspx");
        // The same field list is posted with the panel callback and with the units grid's insert,
        // so both calls see the chosen item through hf's cbVal, the company combo and the focused
        // row.
        string[] popup = { Uc + "hf", "{\"cbVal\":\"" + id + "\"}", Company[0], comp, Grid, RowOf(id) + "|0" };   // the units button focuses its row
        Assert.Contains("<td>كرتون</td><td>12</td>", Html(site.Callback(Uc + "callbackPanel", id, popup)));
        // A negative fractional factor of -0.5 is stored as 0.5, so factors below one are
        // accepted.
        Dictionary<string, object> result = site.Callback(Uc + "ASPxGridView4", "insert:{\"unit_id\":3,\"u_val\":-0.5,\"barcode\":\"\"}", popup);
        Assert.Contains("<td>" + name + "</td><td>كيلو</td><td>0.5</td>", Html(result));
        Assert.Equal("1=1,2=12,3=0.5", Units(id));

        // The export is a full postback whose response body is the xlsx file itself, and .Result
        // blocks until it has been read.
        byte[] xlsx = site.Post("/pages/items.aspx", "__EVENTTARGET", Grid, "__EVENTARGUMENT", "toolbar:ExportToXLSX", Company[0], Company[1]).Content.ReadAsByteArrayAsync().Result;
        XSSFWorkbook book = new XSSFWorkbook(new MemoryStream(xlsx));
        // The header row's cells are joined with "|", followed by each data row on its own line,
        // using the cells' text.
        string cells = string.Join("|", book.GetSheetAt(0).GetRow(0).Cells) + "\n" + string.Join("\n", RowTexts(book));
        Assert.Contains("الصنف|النوع|الوحدة الأساسية", cells);
        Assert.Contains(name + "|عام|حبة", cells);
    }

    static IEnumerable<string> RowTexts(XSSFWorkbook book)
    {
        NPOI.SS.UserModel.ISheet sheet = book.GetSheetAt(0);
        // The loop starts at 1 to skip the header row. LastRowNum is zero-based and inclusive, so
        // the last data row is read.
        for (int r = 1; r <= sheet.LastRowNum; r++) yield return string.Join("|", sheet.GetRow(r).Cells);
    }

    [Fact]
    public void An_item_with_bill_lines_is_not_deleted_and_keeps_its_units_and_prices_while_an_unused_one_goes()
    {
        // The used item has base unit 3 and a second unit 2 with factor 10, while the unused item
        // has only base unit 3. Units(used) is therefore "2=10,3=1".
        string used = AddItem(Unique("أرز"), 3, 2, 10), unused = AddItem(Unique("أرز"), 3);
        db.excute_query_update_del("insert into item_price (item_id, unit_id, sls_u_price) values (" + used + ", 3, 4), (" + unused + ", 3, 4)");
        // Bill ids are supplied explicitly, so the next id is taken after the largest existing
        // one.
        string bill = Sql("select coalesce(max(id), 0) + 1 from bills");
        db.excute_query_update_del("insert into bills (id, tr_type, date_, amount, bill_type, cash_id, br_id, comp_id, user_id, r_user_id) values (" + bill + ", 1, '2024-06-01', 8, 1, -3, " + branch + ", " + comp + ", 0, 0)");
        // This line referencing the used item is what makes the grid refuse to delete it.
        db.excute_query_update_del("insert into bill_transactions (bill_id, item_id, qty, qty_pr, sls_u_price, unit_id, u_val) values (" + bill + ", " + used + ", 2, 2, 4, 3, 1)");

        site.Get("/pages/items.aspx");
        Dictionary<string, object> result = site.Callback(Grid, "delete:{\"keys\":{\"id\":" + used + ",\"unit_item_id_no\":null}}", Company);
        // A refused delete sets cpError in the grid's client properties. The counts that follow
        // show that the item, its units and its prices all stay.
        Assert.Equal(true, ((Dictionary<string, object>)result["cp"])["cpError"]);
        Assert.Equal("1", Sql("select count(*) from items where id = " + used));
        Assert.Equal("2=10,3=1", Units(used));
        Assert.Equal("1", Sql("select count(*) from item_price where item_id = " + used));

        result = site.Callback(Grid, "delete:{\"keys\":{\"id\":" + unused + ",\"unit_item_id_no\":null}}", Company);
        // A successful delete sets no cpError key at all. The single sum of three counts being 0
        // shows that the item, its unit rows and its prices are all gone.
        Assert.False(((Dictionary<string, object>)result["cp"]).ContainsKey("cpError"));
        Assert.Equal("0", Sql("select (select count(*) from items where id = " + unused + ") + (select count(*) from unit_item where item_id = " + unused + ") + (select count(*) from item_price where item_id = " + unused + ")"));
    }

    [Fact]
    public void Labels_give_the_focused_item_a_barcode_stream_an_A4_pdf_and_write_the_thermal_png()
    {
        string id = AddItem(Unique("ماء"), 1);
        db.excute_query_update_del("insert into item_price (item_id, unit_id, sls_u_price) values (" + id + ", 1, 1.5)");
        site.Get("/pages/items.aspx");
        // The "row|0" value focuses that grid row, so the toolbar command acts on this item.
        string row = RowOf(id) + "|0";

        // The A4 label answers with a PDF body, and site.Html then holds its raw text starting
        // with %PDF. The item, stored without a barcode, now has a 14-digit barcode.
        Assert.Equal("application/pdf", site.Post("/pages/items.aspx", "__EVENTTARGET", Grid, "__EVENTARGUMENT", "toolbar:barcode_a4", Grid, row, Company[0], Company[1]).Content.Headers.ContentType.MediaType);
        Assert.StartsWith("%PDF", site.Html);
        string barcode = Sql("select barcode from items where id = " + id);
        Assert.Matches("^[0-9]{14}$", barcode);

        site.Get("/pages/items.aspx");
        // The thermal label reuses the barcode the A4 label assigned and writes a PNG named after
        // the item id under /UploadFiles.
        site.Post("/pages/items.aspx", "__EVENTTARGET", Grid, "__EVENTARGUMENT", "toolbar:barcode_thr", Grid, row, Company[0], Company[1]);
        Assert.Equal(barcode, Sql("select barcode from items where id = " + id));
        Assert.Equal("image/png", site.Get("/UploadFiles/" + id + "_item.png").Content.Headers.ContentType.MediaType);
    }

    [Fact]
    public void Item_units_are_added_positive_edited_and_deleted_on_their_page_and_import_opens_the_excel_import()
    {
        string id = AddItem(Unique("زيت"), 1);
        site.Get("/pages/unit_item.aspx");
        // An empty conversion factor is refused with a validation message.
        Assert.Contains("أدخل معامل التحويل", Html(site.Callback(Grid, "insert:{\"item_id\":" + id + ",\"unit_id\":2,\"u_val\":\"\"}", Company)));
        // A factor of -24 is stored as 24, just as on the items grid.
        site.Callback(Grid, "insert:{\"item_id\":" + id + ",\"unit_id\":2,\"u_val\":-24,\"barcode\":\"\"}", Company);
        Assert.Equal("1=1,2=24", Units(id));
        string unitRow = Sql("select id from unit_item where item_id = " + id + " and unit_id = 2");

        // The update changes the factor to 20 and sets a barcode, which Units shows after the
        // colon.
        site.Callback(Grid, "update:{\"keys\":{\"id\":" + unitRow + "},\"values\":{\"item_id\":" + id + ",\"unit_id\":2,\"u_val\":20,\"barcode\":\"CTN" + id + "\"}}", Company);
        Assert.Equal("1=1,2=20:CTN" + id, Units(id));
        site.Callback(Grid, "delete:{\"keys\":{\"id\":" + unitRow + "}}", Company);
        Assert.Equal("1=1", Units(id));

        // The Import toolbar command redirects, and site.Path is the path after that redirect.
        site.Post("/pages/unit_item.aspx", "__EVENTTARGET", Grid, "__EVENTARGUMENT", "toolbar:Import", Company[0], Company[1]);
        Assert.Equal("/pages/excel_import.aspx", site.Path);
    }

    [Fact]
    public void A_price_is_stored_per_base_unit_and_editing_it_keeps_the_prices_of_the_other_units()
    {
        string id = AddItem(Unique("حليب"), 1, 2, 12);
        site.Get("/pages/item_price.aspx");
        // The unit editor, given the item id as param, lists only that item's units: the second
        // unit 2 is offered, while unit 3, which the item lacks, is not.
        string units = Html(site.Callback(Grid, "editor:{\"field\":\"unit_id\",\"keys\":null,\"value\":\"\",\"param\":\"" + id + "\"}", Company));
        Assert.Contains("<option value=\"2\">كرتون</option>", units);
        Assert.DoesNotContain("كيلو", units);

        site.Callback(Grid, "insert:{\"item_id\":" + id + ",\"unit_id\":1,\"sls_u_price\":6,\"curr_id\":0,\"date_\":\"2024-06-01\"}", Company);
        // The carton's price of 60 with factor 12 is stored per base unit as 60 / 12 = 5, while
        // the grid still shows 60 on the carton row.
        string html = Html(site.Callback(Grid, "insert:{\"item_id\":" + id + ",\"unit_id\":2,\"sls_u_price\":60,\"curr_id\":0,\"date_\":\"2024-06-01\"}", Company));
        Assert.Contains("<td>كرتون</td><td>60</td>", html);
        string prices = "select string_agg(unit_id || '=' || sls_u_price::float8, ',' order by unit_id) from item_price where item_id = " + id;
        Assert.Equal("1=6,2=5", Sql(prices));

        string carton = Sql("select id from item_price where item_id = " + id + " and unit_id = 2");
        site.Callback(Grid, "update:{\"keys\":{\"id\":" + carton + ",\"item_id\":" + id + "},\"values\":{\"item_id\":" + id + ",\"unit_id\":2,\"sls_u_price\":72,\"curr_id\":0,\"date_\":\"2024-07-01\"}}", Company);
        // The edit to 72 stores 72 / 12 = 6 for the carton, and the base unit's own price of 6 is
        // left as it was.
        Assert.Equal("1=6,2=6", Sql(prices));
        // Asked for the carton, get_item_price gives back the carton price 6 × 12 = 72.
        Assert.Equal("72.0000", Sql("select get_item_price(" + id + ", 0, 1, false, 0, 1, 'كرتون')"));

        // the carton's row moved to the base unit takes the place of the base unit's price and leaves no carton price
        carton = Sql("select id from item_price where item_id = " + id + " and unit_id = 2");
        site.Callback(Grid, "update:{\"keys\":{\"id\":" + carton + ",\"item_id\":" + id + "},\"values\":{\"item_id\":" + id + ",\"unit_id\":1,\"sls_u_price\":5,\"curr_id\":0,\"date_\":\"2024-07-01\"}}", Company);
        // Only the base unit's row remains, now priced at 5.
        Assert.Equal("1=5", Sql(prices));
    }

    [Fact]
    public void A_rate_added_on_the_currency_page_rerates_the_bills_and_deleting_it_reopens_the_rate_before()
    {
        const string Rates = Uc + "ASPxGridView2";
        string name = Unique("جنيه");
        site.Get("/pages/currency.aspx");
        // The currency grid's callbacks are posted with no company fields. An empty name is
        // refused with a validation message.
        Assert.Contains("أدخل اسم العملة", Html(site.Callback(Grid, "insert:{\"name\":\"\",\"code_name\":\"X\"}")));
        site.Callback(Grid, "insert:{\"name\":\"" + name + "\",\"code_name\":\"EGP\"}");
        string curr = Sql("select id from currency where name = '" + name + "'");
        // This custom callback selects the new currency in the rates grid, so the rate inserts
        // that follow belong to it.
        site.Callback(Rates, "custom:" + curr);
        site.Callback(Rates, "insert:{\"f_date\":\"2024-01-01\",\"price\":0.08}");
        string bill = Sql("select coalesce(max(id), 0) + 1 from bills");
        db.excute_query_update_del("insert into bills (id, tr_type, date_, amount, bill_type, cash_id, br_id, comp_id, user_id, r_user_id, curr_id) values (" + bill + ", 1, '2024-08-01', 100, 1, -3, " + branch + ", " + comp + ", 0, 0, " + curr + ")");
        string rate = "select curr_price::float8 from bills where id = " + bill;
        // The August bill falls under the rate that starts on 2024-01-01, so it is stored at 0.08.
        Assert.Equal("0.08", Sql(rate));

        // The new July row shows an empty end date and the rate 0.07. The August bill now falls
        // under July's rate.
        Assert.Contains("<td>2024-07-01</td><td></td><td>0.07</td>", Html(site.Callback(Rates, "insert:{\"f_date\":\"2024-07-01\",\"price\":0.07}")));
        // The bill is re-rated after the callback has returned, so the check polls instead of
        // asserting at once.
        Eventually(() => Sql(rate) == "0.07");
        string july = Sql("select id from currency_price where curr_id = " + curr + " and f_date = '2024-07-01'");
        site.Callback(Rates, "delete:{\"keys\":{\"id\":" + july + "}}");
        Eventually(() => Sql(rate) == "0.08");
        // Once July is deleted, January's rate is open again, with no end date.
        Assert.Equal("", Sql("select t_date from currency_price where curr_id = " + curr));
    }

    [Fact]
    public void An_uploaded_workbook_with_an_unknown_unit_is_refused_row_by_row_and_a_good_one_imports_its_items()
    {
        const string Upload = Uc + "ASPxUploadControl2";
        // The header has eight columns. The good row fills them in order: name, unit, quantity,
        // cost, type, an empty barcode, price and remarks.
        string[] header = { "الاسم", "الوحدة", "الكمية", "التكلفة", "النوع", "الباركود", "السعر", "ملاحظات" };
        string good = Unique("شاي"), bad = Unique("قهوة");
        string[] goodRow = { good, "كيلو", "3", "2.5", "عام", "", "7", "مستورد" };
        site.Get("/pages/excel_import.aspx");
        // The bad row has a unit that is not defined and only three cells. The upload itself is
        // accepted, and rows are checked only when the import runs on custom:1.
        Dictionary<string, object> result = site.Upload(Upload, "items.xlsx", Workbook(header, goodRow, new[] { bad, "صندوق مجهول", "1" }));
        Assert.True((bool)result["isValid"]);
        result = site.Callback(Grid, "custom:1");
        // A failing import sets cpFailure and lists the rejected row with its error and name.
        Assert.Equal(true, ((Dictionary<string, object>)result["cp"])["cpFailure"]);
        Assert.Contains("<td>الوحدة غير معرفة</td><td>" + bad + "</td>", Html(result));
        // Neither item is stored, so one bad row keeps the good row out as well.
        Assert.Equal("0", Sql("select count(*) from items where name in ('" + good + "', '" + bad + "')"));

        site.Upload(Upload, "items.xlsx", Workbook(header, goodRow));
        Assert.Equal("items.aspx", site.Callback(Grid, "custom:1")["redirect"]);
        // Unit 3 comes from the good row's unit name, the quantity, cost and remarks go to items,
        // and the price 7 goes to item_price.
        Assert.Equal("3|3|2.5|مستورد|7", Sql("select i.unit_id || '|' || i.o_qty::float8 || '|' || i.o_cost::float8 || '|' || i.remarks || '|' || p.sls_u_price::float8 from items i join item_price p on p.item_id = i.id where i.name = '" + good + "'"));

        // columns after the ones the import reads are left out
        string wide = Unique("بن");
        site.Upload(Upload, "items.xlsx", Workbook(header, new[] { wide, "كيلو", "1", "1", "عام", "", "2", "", "", "أخرى", "ثالثة" }));
        Assert.Equal("items.aspx", site.Callback(Grid, "custom:1")["redirect"]);
    }
}
