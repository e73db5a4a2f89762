/*
 * Builds one of several report grids on a single DevExpress grid, choosing the report by the id
 * query-string value. On each request Page_Load reads the session user data, finds the from and to
 * date editors inside the grid and calls create_grid. create_grid turns the dates into SQL
 * literals or the "%" wildcard, builds the SELECT with a get_sql helper and date_query, fills the
 * data source parameters from Session and the query string, and replaces the grid's columns and
 * summaries. The summary and display-text handlers total and format values for the same id.
 * CustomCallback copies focused-row fields into Session, which drill-down reports 2, 7, 8 and 13
 * read.
 */
using System;
using System.Web.UI;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Web.UI.WebControls;
using System.Data;
using System.Web.Configuration;
using static System.Collections.Specialized.BitVector32;
using System.Diagnostics.Eventing.Reader;

public partial class userControls_report_other_template : mohaseb.ControlBase {

    /// <summary>
    /// Runs on every request, postbacks and grid callbacks included, so the grid's columns, data
    /// source and summaries exist before the toolbar, callback and summary handlers read them.
    /// get_user_info needs comp_id, user_id and br_id in Session; a missing key throws when
    /// ToString is called on it.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e) {
        get_user_info();
        if (!IsPostBack)
        {
            get_user_info();
            
        }
        // The date editors sit inside the grid's "dates" template, so they are looked up by their
        // full naming path. If a lookup returns null, create_grid treats that bound as the "%"
        // wildcard.
        f_date_ = (FindControl("ASPxGridView1$dates$f_date") as DevExpress.Web.ASPxDateEdit);
        t_date_ = (FindControl("ASPxGridView1$dates$t_date") as DevExpress.Web.ASPxDateEdit);
        // The grid is rebuilt here and not only on first load, because its data source, key field,
        // columns and summaries are all assigned in code.
        create_grid();
    }
    /// <summary>
    /// Runs during Init, so the shared grid setup is in place before Page_Load rebuilds the columns
    /// and binds data.
    /// </summary>
    protected void Page_Init(object sender, EventArgs e) {
        Helpers.GridViewFeaturesHelper.SetupGlobalGridViewBehavior(ASPxGridView1);
    }
    /// <summary>
    /// Builds the caption of the top column band from a report name and the two date bounds. A
    /// bound is appended only when it is non-empty and not the "%" wildcard. For name N, from "%"
    /// and to T the result is N followed by the to-date phrase and T, with no from-date phrase.
    /// create_grid always passes date strings of at least "%", so the Length checks never see null
    /// from there.
    /// </summary>
    private string get_header(string name_, string f_date_, string t_date_)
    {
        string str = name_;
        if (f_date_.Length > 0 && f_date_ != "%")
            str = str + " من تاريخ " + f_date_;
        if (t_date_.Length > 0 && t_date_ != "%")
            str = str + " إلى تاريخ " + t_date_;
        return str;
    }
    /// <summary>
    /// Clears the current sort and, for layoutIndex 0, groups the grid by the column found under
    /// col_name; any other index only clears the sort. BeginUpdate and EndUpdate batch the changes,
    /// and the finally block makes EndUpdate run even if grouping throws. All groups are expanded
    /// at the end, so a caller that wants them collapsed must collapse after binding, as report 10
    /// does.
    /// </summary>
    private void ApplyGroup(int layoutIndex, String col_name)
    {
        ASPxGridView1.BeginUpdate();
        try
        {

            ASPxGridView1.ClearSort();
            switch (layoutIndex)
            {
                case 0:
                   
                    ASPxGridView1.GroupBy(ASPxGridView1.Columns[col_name]);
                    break;

            }
        }
        finally
        {
            ASPxGridView1.EndUpdate();
        }

        ASPxGridView1.ExpandAll();
    }
    /// <summary>
    /// Rebuilds the grid for the report chosen by the id query-string value; an id outside the
    /// handled set leaves the grid unchanged. Each branch works in the same order: clear old
    /// parameters, set SelectCommand, add parameters in the order of the ? placeholders in the SQL,
    /// set the key field, replace the child columns of the first band, reset the summaries, then
    /// DataBind. Placeholders are matched by position, not by name, so the Add order must follow
    /// the SQL.
    /// </summary>
    private void create_grid() {
        // These locals shadow the editor fields of the same name. "%" means no bound, and
        // date_query and get_header both test for it. Single quotes in typed text are doubled
        // because the dates are pasted into SQL string literals; a text of ab'c becomes ab''c.
        string f_date_ = "%";
        string t_date_ = "%";
        if (this.f_date_ != null)
            if (this.f_date_.Text.Length > 0)
                f_date_ = this.f_date_.Text.Replace("'", "''");
        if (this.t_date_ != null)
            if (this.t_date_.Text.Length > 0)
                t_date_ = this.t_date_.Text.Replace("'", "''");

        // Report 1, the sales summary per item and branch. refresh_items_calc runs first so the
        // items_cost_calc rows read by get_sql1 are rebuilt before the query. The only parameter
        // is the company for the single placeholder in get_sql1.
        if (Request.QueryString["id"] == "1") {
            refresh_items_calc();
            SqlDataSource1.SelectParameters.Clear();
            SqlDataSource1.SelectCommand = get_sql1(f_date_, t_date_);
            SqlDataSource1.SelectParameters.Add("comp_id", Session["comp_id"].ToString());
            ASPxGridView1.DataSource = SqlDataSource1;

            // The composite key joins the item id with the branch and item names, because get_sql1
            // returns one row per item and branch and the item id alone repeats across branches.
            ASPxGridView1.KeyFieldName = "_id;f1;f2";
            ASPxGridView1.Columns[0].Caption = get_header(Request.QueryString["name"], f_date_, t_date_);
            ASPxGridView1.Columns[0].Columns.Clear();
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn("f1", "الفرع"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn("f2", "الصنف"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn("f3", "الكمية"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn_spin("f4", "مجموع البيع"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn_spin("f6", "تكلفة المباع"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn_spin("f5", "الربح"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn_spin("f7", "رصيد الصنف"));
            // The old summaries are cleared so that only this report's item remains; the total is
            // the plain sum of f5.
            ASPxGridView1.TotalSummary.Clear();
            var item5 = new DevExpress.Web.ASPxSummaryItem("f5", DevExpress.Data.SummaryItemType.Sum);
            item5.DisplayFormat = "{0}";
            this.ASPxGridView1.TotalSummary.Add(item5);
            ASPxGridView1.DataBind();
            // Only reports 1 and 12 also put the report name into the page title.
            this.Page.Title = Request.QueryString["name"];
        }
        else if (Request.QueryString["id"] == "2")
        {
            // Report 2, a drill-down from report 1. Session item_name_inp and br_name_inp, written
            // by the id 1 branch of CustomCallback, fill the item and branch placeholders after
            // the company and also label the caption. Opening this report without them makes
            // ToString throw on null.
            refresh_items_calc();
            SqlDataSource1.SelectParameters.Clear();
            SqlDataSource1.SelectCommand = get_sql2(f_date_, t_date_);
            SqlDataSource1.SelectParameters.Add("comp_id", Session["comp_id"].ToString());
            SqlDataSource1.SelectParameters.Add("item_name", Session["item_name_inp"].ToString());
            SqlDataSource1.SelectParameters.Add("br_name", Session["br_name_inp"].ToString());
            ASPxGridView1.DataSource = SqlDataSource1;

            // _id is the bill_id from get_sql2, the same value the id 2 callback stores as
            // bill_tr_id.
            ASPxGridView1.KeyFieldName = "_id";
            ASPxGridView1.Columns[0].Caption =
                get_header(Session["item_name_inp"].ToString() + " : " + Session["br_name_inp"].ToString(), f_date_, t_date_);

            ASPxGridView1.Columns[0].Columns.Clear();
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn("f7", "رقم الفاتورة"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn_date("f1", "التاريخ"));

            ASPxGridView1.Columns[0].Columns.Add(CreateColumn("f2", "الكمية"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn_spin("f3", "سعر البيع"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn_spin("f4", "تكلفة الشراء"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn_spin("f5", "الربح"));
            ASPxGridView1.TotalSummary.Clear();
            var item5 = new DevExpress.Web.ASPxSummaryItem("f5", DevExpress.Data.SummaryItemType.Sum);
            item5.DisplayFormat = "{0}";
            this.ASPxGridView1.TotalSummary.Add(item5);
            ASPxGridView1.DataBind();
        }
        else if (Request.QueryString["id"] == "3")
        {
            // Report 3, the sales summary per customer, branch and item, with one placeholder for
            // the company.
            refresh_items_calc();
            SqlDataSource1.SelectParameters.Clear();
            SqlDataSource1.SelectCommand = get_sql3(f_date_, t_date_);
            SqlDataSource1.SelectParameters.Add("comp_id", Session["comp_id"].ToString());

            ASPxGridView1.DataSource = SqlDataSource1;

            // The key includes f9, the item name, because the same customer and branch appear once
            // for each item sold.
            ASPxGridView1.KeyFieldName = "_id;f1;f2;f9";
            ASPxGridView1.Columns[0].Caption = get_header(Request.QueryString["name"], f_date_, t_date_);
            ASPxGridView1.Columns[0].Columns.Clear();
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn("f1", "الفرع"));

            ASPxGridView1.Columns[0].Columns.Add(CreateColumn("f2", "العميل"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn("f9", "الصنف"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn_spin("f3", "الكمية"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn_spin("f4", "سعر البيع"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn_spin("f6", "تكلفة الشراء"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn_spin("f5", "الربح"));
            ASPxGridView1.TotalSummary.Clear();
            var item5 = new DevExpress.Web.ASPxSummaryItem("f5", DevExpress.Data.SummaryItemType.Sum);
            item5.DisplayFormat = "{0}";
            this.ASPxGridView1.TotalSummary.Add(item5);
            ASPxGridView1.DataBind();
        }
        else if (Request.QueryString["id"] == "8")
        {
            // Report 8, a drill-down from report 3 listing single sale rows. Parameters follow the
            // placeholder order of get_sql3_: branch name, item name, customer name, then company.
            // The cus and name values in the caption come from the URL built by the id 3 callback.
            refresh_items_calc();

            SqlDataSource1.SelectParameters.Clear();
            SqlDataSource1.SelectCommand = get_sql3_(f_date_, t_date_);
            SqlDataSource1.SelectParameters.Add("br_name_inp", Session["br_name_inp"].ToString());
            SqlDataSource1.SelectParameters.Add("item_name_inp", Session["item_name_inp"].ToString());
            SqlDataSource1.SelectParameters.Add("cus_name_inp", Session["cus_name_inp"].ToString());
            SqlDataSource1.SelectParameters.Add("comp_id", Session["comp_id"].ToString());
            ASPxGridView1.DataSource = SqlDataSource1;

            // tr_type is part of the key and is read by the callback shared with reports 7 and 9
            // to pick the bill page.
            ASPxGridView1.KeyFieldName = "_id;f1;f2;tr_type";
            ASPxGridView1.Columns[0].Caption =
                get_header(Request.QueryString["name"] + " : " + Request.QueryString["cus"] + " : " + Session["item_name_inp"].ToString(),
                f_date_, t_date_);
            ASPxGridView1.Columns[0].Columns.Clear();
            
            ASPxGridView1.Columns[0].
                Columns.Add(CreateColumn("bill_no2", "رقم الفاتورة"));
            ASPxGridView1.Columns[0].
                Columns.Add(CreateColumn_date("f1", "التاريخ"));

            ASPxGridView1.Columns[0].Columns.Add(CreateColumn_spin("f2", "الكمية"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn_spin("f3", "سعر البيع"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn_spin("f4", "تكلفة الشراء"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn_spin("f5", "الربح"));
            ASPxGridView1.TotalSummary.Clear();
            var item5 = new DevExpress.Web.ASPxSummaryItem("f5", DevExpress.Data.SummaryItemType.Sum);
            item5.DisplayFormat = "{0}";
            this.ASPxGridView1.TotalSummary.Add(item5);
            ASPxGridView1.DataBind();
        }
        else if (Request.QueryString["id"] == "4")
        {
            // Report 4, net balance per account. comp_id is added twice because get_sql4 has two
            // placeholders: the company filter of the main select and the second argument of
            // get_items_cost_total in the extra stock row.
            refresh_items_calc();
            SqlDataSource1.SelectParameters.Clear();
            SqlDataSource1.SelectCommand = get_sql4(f_date_, t_date_);
            SqlDataSource1.SelectParameters.Add("comp_id", Session["comp_id"].ToString());
            SqlDataSource1.SelectParameters.Add("comp_id2", Session["comp_id"].ToString());
            ASPxGridView1.DataSource = SqlDataSource1;

            ASPxGridView1.KeyFieldName = "_id;cus_id;f1";
            ASPxGridView1.Columns[0].Caption = get_header(Request.QueryString["name"], f_date_, t_date_);
            ASPxGridView1.Columns[0].Columns.Clear();
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn("f1", "إسم الحساب"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn_spin("f2", "مدين"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn_spin("f3", "دائن"));

            ASPxGridView1.TotalSummary.Clear();
            // The total is a Custom summary placed on f1, so its value comes from
            // CustomSummaryCalculate (sum of f3 minus sum of f2) and its text from
            // SummaryDisplayText, which prefixes the net label.
            var item5 = new DevExpress.Web.ASPxSummaryItem("f1", DevExpress.Data.SummaryItemType.Custom);
            item5.DisplayFormat = "{0}";
            this.ASPxGridView1.TotalSummary.Add(item5);
            ASPxGridView1.DataBind();
        }
        else if (Request.QueryString["id"] == "5")
        {
            // Report 5, the currency-difference report. curr_name is the name of the currency row
            // with id 0, read by a separate query and used in the caption of the f2 column.
            refresh_items_calc();
            DB.fun db = define_db();
            string curr_name = db.excute_query("select name from currency where id=0");
            SqlDataSource1.SelectParameters.Clear();
            SqlDataSource1.SelectCommand = get_sql5(f_date_, t_date_);
            SqlDataSource1.SelectParameters.Add("comp_id", Session["comp_id"].ToString());
            // get_sql5 has two placeholders, one for each half of its union, and both take the
            // company id.
            SqlDataSource1.SelectParameters.Add("comp_id2", Session["comp_id"].ToString());
            ASPxGridView1.DataSource = SqlDataSource1;

            ASPxGridView1.KeyFieldName = "_id;cus_id;f1";
            ASPxGridView1.Columns[0].Caption = get_header(Request.QueryString["name"], f_date_, t_date_);
            ASPxGridView1.Columns[0].Columns.Clear();
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn("f1", "إسم الحساب"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn_spin("f7", "العملة"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn_spin("f2", curr_name + " رصيد "));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn_spin("f3", "رصيد أجنبي"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn_spin("f4", "فارق العملة"));

            ASPxGridView1.TotalSummary.Clear();
            // The f4 total is Custom: CustomSummaryCalculate adds f4 only from rows whose f5 is 1,
            // because the f5 = 2 rows of get_sql5 split the same source rows by b_id and adding
            // both would count each amount twice.
            var item5 = new DevExpress.Web.ASPxSummaryItem("f4", DevExpress.Data.SummaryItemType.Custom);
            item5.DisplayFormat = "{0}";
            this.ASPxGridView1.TotalSummary.Add(item5);

            // Rows with f5 = 1, the per-account rows of get_sql5, get a green fill, white text and
            // bold font so they stand out from the f5 = 2 breakdown rows.
            DevExpress.Web.GridViewFormatConditionHighlight format = new DevExpress.Web.GridViewFormatConditionHighlight();

            format.FieldName = "f5";
            format.Expression = "[f5] = 1";

            format.ApplyToRow = true;
            format.Format = DevExpress.Web.GridConditionHighlightFormat.GreenFillWhiteText;

            format.RowStyle.Font.Bold = true;

            ASPxGridView1.FormatConditions.Add(format);

            ASPxGridView1.DataBind();
        }
        else if (Request.QueryString["id"] == "6")
        {
            // Report 6, bill lines grouped by customer and item for the transaction type in the t
            // query-string value. t is both the second SQL parameter and the switch for the
            // customer or supplier caption; a missing t makes the Equals call below throw.
            refresh_items_calc();
            DB.fun db = define_db();

            SqlDataSource1.SelectParameters.Clear();
            SqlDataSource1.SelectCommand = get_sql6(f_date_, t_date_);
            SqlDataSource1.SelectParameters.Add("comp_id", Session["comp_id"].ToString());
            SqlDataSource1.SelectParameters.Add("tr_type", Request.QueryString["t"]);
            ASPxGridView1.DataSource = SqlDataSource1;

            // The key holds item_id, cus_id and tr_type, the three values the id 6 callback copies
            // into Session for report 7.
            ASPxGridView1.KeyFieldName = "_id;item_id;cus_id;tr_type";
            ASPxGridView1.Columns[0].Caption = get_header(Request.QueryString["name"], f_date_, t_date_);
            ASPxGridView1.Columns[0].Columns.Clear();
            ASPxGridView1.Columns[0].Columns.Add
                (CreateColumn("f6", "الفرع"));
            if (Request.QueryString["t"].Equals("1"))
                ASPxGridView1.Columns[0].Columns.Add
                    (CreateColumn("f1", "العميل"));
            else
                ASPxGridView1.Columns[0].Columns.Add
                (CreateColumn("f1", "المورد"));
            ASPxGridView1.Columns[0].
                Columns.Add(CreateColumn("f1", "الإسم"));
            ASPxGridView1.Columns[0].
                Columns.Add(CreateColumn("f2", "الصنف"));
            ASPxGridView1.Columns[0].
                Columns.Add(CreateColumn("f3", "نوع الفاتورة"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn_spin("f4", "الكمية"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn_spin("f5", "إجمالي السعر"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn("f7", "العملة"));
            ASPxGridView1.TotalSummary.Clear();
            // Custom total over f5, computed in CustomSummaryCalculate from f5, curr_price and
            // is_back. curr_price and is_back have no grid column but are still fields of the data
            // rows, which is all the summary needs.
            var item5 = new DevExpress.Web.ASPxSummaryItem("f5", DevExpress.Data.SummaryItemType.Custom);
            item5.DisplayFormat = "{0:n}";
            this.ASPxGridView1.TotalSummary.Add(item5);
            ASPxGridView1.DataBind();
        }
        else if (Request.QueryString["id"] == "7")
        {
            // Report 7, a drill-down from report 6. Session tr_type_inp, item_id_inp and
            // cus_id_inp, set by the id 6 callback, fill the last three placeholders of get_sql7
            // in that order, after the company.
            refresh_items_calc();
            DB.fun db = define_db();

            SqlDataSource1.SelectParameters.Clear();
            SqlDataSource1.SelectCommand = get_sql7(f_date_, t_date_);
            SqlDataSource1.SelectParameters.Add("comp_id", Session["comp_id"].ToString());
            SqlDataSource1.SelectParameters.Add("tr_type", Session["tr_type_inp"].ToString());
            SqlDataSource1.SelectParameters.Add("item_id", Session["item_id_inp"].ToString());
            SqlDataSource1.SelectParameters.Add("cus_id", Session["cus_id_inp"].ToString());
            ASPxGridView1.DataSource = SqlDataSource1;

            ASPxGridView1.KeyFieldName = "_id;item_id;tr_type;f1";
            ASPxGridView1.Columns[0].Caption = get_header(Request.QueryString["name"], f_date_, t_date_);
            ASPxGridView1.Columns[0].Columns.Clear();
            ASPxGridView1.Columns[0].
               Columns.Add(CreateColumn("f1", "رقم الفاتورة"));
            ASPxGridView1.Columns[0].
                Columns.Add(CreateColumn_date("f2", "التاريخ"));
            ASPxGridView1.Columns[0].
                Columns.Add(CreateColumn("f3", "نوع الفاتورة"));
            ASPxGridView1.Columns[0].
                Columns.Add(CreateColumn("f4", "الصنف"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn_spin("f5", "الكمية"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn_spin("f6", "إجمالي السعر"));
            ASPxGridView1.TotalSummary.Clear();
            var item5 = new DevExpress.Web.ASPxSummaryItem("f6", DevExpress.Data.SummaryItemType.Sum);
            item5.DisplayFormat = "{0}";
            this.ASPxGridView1.TotalSummary.Add(item5);
            ASPxGridView1.DataBind();
        }

        else if (Request.QueryString["id"] == "9")
        {
            // Report 9, bill headers for the transaction type in the t query-string value.
            // Parameters go company, user, type; the user id is the second argument of check_user
            // in the SQL, and only rows where it holds are returned.
            refresh_items_calc();
            DB.fun db = define_db();

            SqlDataSource1.SelectParameters.Clear();
            SqlDataSource1.SelectCommand = get_sql9(f_date_, t_date_);
            SqlDataSource1.SelectParameters.Add("comp_id", Session["comp_id"].ToString());
            SqlDataSource1.SelectParameters.Add("user_id", Session["user_id"].ToString());
            SqlDataSource1.SelectParameters.Add("tr_type", Request.QueryString["t"]);
            ASPxGridView1.DataSource = SqlDataSource1;

            ASPxGridView1.KeyFieldName = "_id;tr_type";
            ASPxGridView1.Columns[0].Caption = get_header(Request.QueryString["name"], f_date_, t_date_);
            ASPxGridView1.Columns[0].Columns.Clear();
            ASPxGridView1.Columns[0].
               Columns.Add(CreateColumn("br_name", "الفرع"));

            ASPxGridView1.Columns[0].
               Columns.Add(CreateColumn("bill_no2", "رقم الفاتورة"));

            ASPxGridView1.Columns[0].
                Columns.Add(CreateColumn_date("date_", "التاريخ"));
            // As in report 6, t picks the caption of the cus_name column and must be present.
            if (Request.QueryString["t"].Equals("1"))
                ASPxGridView1.Columns[0].
                    Columns.Add(CreateColumn("cus_name", "العميل"));

            else
                ASPxGridView1.Columns[0].
                    Columns.Add(CreateColumn("cus_name", "المورد"));


            ASPxGridView1.Columns[0].
                Columns.Add(CreateColumn("bill_type_name", "نوع الفاتورة"));
            ASPxGridView1.Columns[0].
               Columns.Add(CreateColumn_date("due_date", "تاريخ الاستحقاق"));
            // is_back is shown as a check box; the same field decides the sign of each bill in the
            // custom total.
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn_check("is_back", "مرتجع"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn_spin("d_amount", "مبلغ التخفيض"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn_spin("tax_amount", "الضريبة"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn_spin("amount", "مبلغ الفاتورة"));

            ASPxGridView1.Columns[0].Columns.Add(CreateColumn("curr_name", "العملة"));
            ASPxGridView1.TotalSummary.Clear();
            // Custom total over amount; CustomSummaryCalculate removes tax_amount, applies
            // curr_price and the return sign for each bill.
            var item5 = new DevExpress.Web.ASPxSummaryItem("amount", DevExpress.Data.SummaryItemType.Custom);
            item5.DisplayFormat = "{0:n}";
            this.ASPxGridView1.TotalSummary.Add(item5);
            ASPxGridView1.DataBind();
        }

        else if (Request.QueryString["id"] == "10")
        {
            // Report 10, the movement list across all currencies. It does not call
            // refresh_items_calc, since get_sql10 does not read items_cost_calc.
            DB.fun db = define_db();

            SqlDataSource1.SelectParameters.Clear();
            SqlDataSource1.SelectCommand = get_sql10(f_date_, t_date_);
            SqlDataSource1.SelectParameters.Add("comp_id", Session["comp_id"].ToString());
            SqlDataSource1.SelectParameters.Add("user_id", Session["user_id"].ToString());
            ASPxGridView1.DataSource = SqlDataSource1;

            // The key holds bill_id, b_tr_type and tr_type, which the id 10 callback uses to
            // choose the page to open.
            ASPxGridView1.KeyFieldName = "_id;bill_id;b_tr_type;tr_type";
            ASPxGridView1.Columns[0].Caption = get_header(Request.QueryString["name"], f_date_, t_date_);
            ASPxGridView1.Columns[0].Columns.Clear();

            ASPxGridView1.Columns[0].
                Columns.Add(CreateColumn_date("date_", "التاريخ"));
            ASPxGridView1.Columns[0].
                Columns.Add(CreateColumn("cus_name", "الإسم"));
            ASPxGridView1.Columns[0].
                Columns.Add(CreateColumn("amount", "المبلغ"));
            ASPxGridView1.Columns[0].
                Columns.Add(CreateColumn("doc_type", "ملاحظات"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn("curr_name", "العملة"));
            // The sum of amount is a group summary, shown for each curr_name group made by
            // ApplyGroup, so amounts of different currencies are totalled separately.
            ASPxGridView1.GroupSummary.Clear();
            var item5 = new DevExpress.Web.ASPxSummaryItem("amount", DevExpress.Data.SummaryItemType.Sum);
            item5.DisplayFormat = "{0:n}";
            this.ASPxGridView1.GroupSummary.Add(item5);
            // FormatConditions is cleared so this report has only the icon set on amount.
            ASPxGridView1.FormatConditions.Clear();
            DevExpress.Web.GridViewFormatConditionIconSet conditionIconSet = new DevExpress.Web.GridViewFormatConditionIconSet();

            conditionIconSet.FieldName = "amount";

            conditionIconSet.Format = DevExpress.Web.GridConditionIconSetFormat.Style20;

            ASPxGridView1.FormatConditions.Add(conditionIconSet);
            // Grouping is set before DataBind; CollapseAll runs after binding so the groups that
            // ApplyGroup expanded end up collapsed, leaving the currency headers with their sums.
            ApplyGroup(0, "curr_name");
            ASPxGridView1.DataBind();
            ASPxGridView1.CollapseAll();
        }
        else if (Request.QueryString["id"] == "11")
        {
            // Report 11, the list of entries selected by get_sql11. p_id is the key and is what
            // the id 11 callback stores as daily_tr_id.
            DB.fun db = define_db();

            SqlDataSource1.SelectParameters.Clear();
            SqlDataSource1.SelectCommand = get_sql11(f_date_, t_date_);
            SqlDataSource1.SelectParameters.Add("comp_id", Session["comp_id"].ToString());
            SqlDataSource1.SelectParameters.Add("user_id", Session["user_id"].ToString());
            ASPxGridView1.DataSource = SqlDataSource1;

            ASPxGridView1.KeyFieldName = "p_id";
            ASPxGridView1.Columns[0].Caption = get_header(Request.QueryString["name"], f_date_, t_date_);
            ASPxGridView1.Columns[0].Columns.Clear();
            ASPxGridView1.Columns[0].
                Columns.Add(CreateColumn("p_ref_no", "رقم القيد"));
            ASPxGridView1.Columns[0].
                Columns.Add(CreateColumn_date("p_date", "التاريخ"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn("curr_name", "العملة"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn("p_amount", "المبلغ"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn("p_remarks", "البيان"));
            ASPxGridView1.TotalSummary.Clear();
            var item5 = new DevExpress.Web.ASPxSummaryItem("p_amount", DevExpress.Data.SummaryItemType.Sum);
            item5.DisplayFormat = "{0}";
            this.ASPxGridView1.TotalSummary.Add(item5);
            ASPxGridView1.DataBind();
        }
        else if (Request.QueryString["id"] == "12")
        {
            // Report 12, stock per branch, item and expiry date from the get_items_det_e_date
            // function. The company id and dates are written into the SQL text as literals, so no
            // SelectParameters are added; the dates already have their quotes doubled, and "%" is
            // passed when a bound is empty.
            refresh_items_calc();
            SqlDataSource1.SelectParameters.Clear();
            SqlDataSource1.SelectCommand = "select * from get_items_det_e_date(" 
                + Session["comp_id"].ToString() + ",'" + f_date_ + "','" + t_date_ + "')";
            
            ASPxGridView1.DataSource = SqlDataSource1;

            // f11 is part of the key because rows of the same branch and item can differ only in
            // f11.
            ASPxGridView1.KeyFieldName = "_id;f1;f2;f11";
            ASPxGridView1.Columns[0].Caption = get_header(Request.QueryString["name"], f_date_, t_date_);
            ASPxGridView1.Columns[0].Columns.Clear();
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn("_id", "الفرع"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn("f1", "الصنف"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn("f10", "الوحدة الأساسية"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn("f11", "تاريح الإنتهاء"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn_spin("f2", "الوارد"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn_spin("f4", "المنصرف"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn_spin("f5", "المتاح"));
            
            
            ASPxGridView1.TotalSummary.Clear();
            var item5 = new DevExpress.Web.ASPxSummaryItem("f5", DevExpress.Data.SummaryItemType.Sum);
            item5.DisplayFormat = "{0}";
            this.ASPxGridView1.TotalSummary.Add(item5);
            ASPxGridView1.DataBind();
            this.Page.Title = Request.QueryString["name"];
        }
        else if (Request.QueryString["id"] == "13")
        {
            refresh_items_calc();
            SqlDataSource1.SelectParameters.Clear();
            // The flag passed to get_sql13 is true only when Session holds item_end_date_inp. The
            // same test below decides whether the fourth parameter is added, keeping the parameter
            // count equal to the placeholder count.
            SqlDataSource1.SelectCommand = get_sql13(f_date_, t_date_, (Session["item_end_date_inp"] == null ? false : true));
            SqlDataSource1.SelectParameters.Add("item_id", Session["item_id_inp"].ToString());
            SqlDataSource1.SelectParameters.Add("br_id", Session["br_id_inp"].ToString());
            SqlDataSource1.SelectParameters.Add("comp_id", Session["comp_id"].ToString());
            if (Session["item_end_date_inp"] != null)
            {
                // The value gets a leading space, and the SQL compares against trim(?), so the
                // comparison uses the text without that space.
                SqlDataSource1.SelectParameters.Add("e_date", " " + Session["item_end_date_inp"].ToString());
            }
            ASPxGridView1.DataSource = SqlDataSource1;

            ASPxGridView1.KeyFieldName = "_id";
            // The caption joins item name, branch name and the expiry text, which is empty when
            // item_end_date_inp is null.
            ASPxGridView1.Columns[0].Caption = get_header(Session["item_name_inp"].ToString() + " : " + 
            Session["br_name_inp"].ToString() + " : " +
            (Session["item_end_date_inp"] == null?"": Session["item_end_date_inp"].ToString()), f_date_, t_date_);

            ASPxGridView1.Columns[0].Columns.Clear();
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn("f7", "رقم الفاتورة"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn("f1", "نوع الفاتورة"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn("base_unit", "الوحدة الأساسية"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn_date("f2", "التاريخ"));

            ASPxGridView1.Columns[0].Columns.Add(CreateColumn_spin("f4", "الوارد"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn_spin("f5", "المنصرف"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn_spin("f6", "المتاح"));
            // f4 and f5 are totalled as plain sums; f6 is Custom, computed in
            // CustomSummaryCalculate as the f4 sum minus the f5 sum.
            ASPxGridView1.TotalSummary.Clear();
            var item5 = new DevExpress.Web.ASPxSummaryItem("f4", DevExpress.Data.SummaryItemType.Sum);
            item5.DisplayFormat = "{0}";
            this.ASPxGridView1.TotalSummary.Add(item5);
            var item51 = new DevExpress.Web.ASPxSummaryItem("f5", DevExpress.Data.SummaryItemType.Sum);
            item51.DisplayFormat = "{0}";
            this.ASPxGridView1.TotalSummary.Add(item51);
            var item52 = new DevExpress.Web.ASPxSummaryItem("f6", DevExpress.Data.SummaryItemType.Custom);
            item52.DisplayFormat = "{0}";
            this.ASPxGridView1.TotalSummary.Add(item52);
            
            ASPxGridView1.DataBind();
        }


        else if (Request.QueryString["id"] == "14")
        {
            // Report 14, stock valuation per branch and item from get_items_det. The company and
            // the two dates are passed in the function's argument order, and "%" is passed as is
            // when a bound is empty.
            refresh_items_calc();
            SqlDataSource1.SelectParameters.Clear();
            SqlDataSource1.SelectCommand = "select * from get_items_det(?,?,?)";
            SqlDataSource1.SelectParameters.Add("comp_id", Session["comp_id"].ToString());
            SqlDataSource1.SelectParameters.Add("f_date", f_date_);
            SqlDataSource1.SelectParameters.Add("t_date", t_date_);
            ASPxGridView1.DataSource = SqlDataSource1;

            // The key is the branch name in _id plus the item name in f1.
            ASPxGridView1.KeyFieldName = "_id;f1";
            ASPxGridView1.Columns[0].Caption = get_header(Request.QueryString["name"],f_date_,t_date_);
            ASPxGridView1.Columns[0].Columns.Clear();
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn("_id", "إسم الفرع"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn("f1", "الصنف"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn("f10", "الوحدة الأساسية"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn_spin("f5", "الكمية"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn_spin("f6", "التكلفة"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn_spin("f8", "الإجمالي"));
            ASPxGridView1.TotalSummary.Clear();
            var item5 = new DevExpress.Web.ASPxSummaryItem("f8", DevExpress.Data.SummaryItemType.Sum);
            item5.DisplayFormat = "{0}";
            this.ASPxGridView1.TotalSummary.Add(item5);
            
            ASPxGridView1.DataBind();
        }
        else if (Request.QueryString["id"] == "15")
        {
            // Report 15, every stock movement of the company in the date range, with one
            // placeholder for the company.
            refresh_items_calc();
            SqlDataSource1.SelectParameters.Clear();
            SqlDataSource1.SelectCommand = get_sql15(f_date_, t_date_);
            SqlDataSource1.SelectParameters.Add("comp_id", Session["comp_id"].ToString());
            ASPxGridView1.DataSource = SqlDataSource1;

            ASPxGridView1.KeyFieldName = "_id";
            ASPxGridView1.Columns[0].Caption = get_header(Request.QueryString["name"],f_date_,t_date_);
            ASPxGridView1.Columns[0].Columns.Clear();
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn("br_name", "إسم الفرع"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn("f1", "البيان"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn_date("f2", "التاريخ"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn("item_name", "الصنف"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn("base_unit", "الوحدة الأساسية"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn_spin("f4", "الوارد"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn_spin("f5", "المنصرف"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn_spin("f6", "المتاح"));
            ASPxGridView1.TotalSummary.Clear();
            var item5 = new DevExpress.Web.ASPxSummaryItem("f4", DevExpress.Data.SummaryItemType.Sum);
            item5.DisplayFormat = "{0}";
            this.ASPxGridView1.TotalSummary.Add(item5);
            var item51 = new DevExpress.Web.ASPxSummaryItem("f5", DevExpress.Data.SummaryItemType.Sum);
            item51.DisplayFormat = "{0}";
            this.ASPxGridView1.TotalSummary.Add(item51);
            var item52 = new DevExpress.Web.ASPxSummaryItem("f6", DevExpress.Data.SummaryItemType.Custom);
            item52.DisplayFormat = "{0}";
            this.ASPxGridView1.TotalSummary.Add(item52);
            ASPxGridView1.DataBind();
        }

        else if (Request.QueryString["id"] == "16") {
            // Report 16, account balances. get_sql16 has four placeholders in this order: company,
            // from date and to date for get_total_accounts_report2, then company again for the
            // customers filter.
            refresh_items_calc();
            SqlDataSource1.SelectParameters.Clear();
            SqlDataSource1.SelectCommand = get_sql16();
            SqlDataSource1.SelectParameters.Add("comp_id", Session["comp_id"].ToString());
            SqlDataSource1.SelectParameters.Add("f_date", f_date_);
            SqlDataSource1.SelectParameters.Add("t_date", t_date_);
            SqlDataSource1.SelectParameters.Add("comp_id2", Session["comp_id"].ToString());
            ASPxGridView1.DataSource = SqlDataSource1;

            // The key includes id and name, the two fields the id 16 callback reads to open the
            // customer details page.
            ASPxGridView1.KeyFieldName = "id_no;id;name";
            ASPxGridView1.Columns[0].Caption = get_header(Request.QueryString["name"], f_date_, t_date_);
            ASPxGridView1.Columns[0].Columns.Clear();
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn("acc_no", "رقم الحساب"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn("cus_name", "إسم الحساب"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn_date("p_name", "الحساب الرئيسي"));
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn("curr", "العملة"));
            // The two bands are the fifth and sixth children added, so they sit at child indexes 4
            // and 5 of Columns[0]. The Columns[4] and Columns[5] lookups below depend on exactly
            // four columns being added before them.
            ASPxGridView1.Columns[0].Columns.Add(CreateBand("رصيد سابق"));
            ASPxGridView1.Columns[0].Columns.Add(CreateBand("حركة الفترة"));

            ASPxGridView1.Columns[0].Columns[4].Columns.Add(CreateColumn_spin("cr1", "مدين"));
            ASPxGridView1.Columns[0].Columns[4].Columns.Add(CreateColumn_spin("db1", "دائن"));
            ASPxGridView1.Columns[0].Columns[5].Columns.Add(CreateColumn_spin("cr_", "مدين"));
            ASPxGridView1.Columns[0].Columns[5].Columns.Add(CreateColumn_spin("db_", "دائن"));
            // net_bal is added after the bands and gets the text-center class from CreateColumn.
            ASPxGridView1.Columns[0].Columns.Add(CreateColumn("net_bal", "الرصيد"));

            ASPxGridView1.TotalSummary.Clear();

            // FormatConditions is cleared so only the icon set on net_bal applies; this report
            // adds no total summary.
            ASPxGridView1.FormatConditions.Clear();
            DevExpress.Web.GridViewFormatConditionIconSet conditionIconSet = new DevExpress.Web.GridViewFormatConditionIconSet();

            conditionIconSet.FieldName = "net_bal";

            conditionIconSet.Format = DevExpress.Web.GridConditionIconSetFormat.Style20;

            ASPxGridView1.FormatConditions.Add(conditionIconSet);

            ASPxGridView1.DataBind();
        }
    }
    /// <summary>
    /// Returns an AND clause that bounds col_name by the two dates, to be appended to a WHERE
    /// clause that already has a condition. With both bounds it uses BETWEEN, inclusive at both
    /// ends; with one bound, &gt;= or &lt;=; with both "%", no condition. For column a.date_, from
    /// X and to "%", it returns " and a.date_ &gt;= 'X' ". A trailing space is always added so the
    /// next SQL fragment does not run into the clause.
    /// </summary>
    private string date_query(string col_name, string f_date, string t_date) {
        string str = "";
        if (f_date != "%" && t_date != "%")
            str += " and " + col_name + " between '" + f_date + "' and '" + t_date + "'";
        else if (f_date != "%" && t_date == "%")
            str += " and " + col_name + " >= '" + f_date + "'";
        else if (f_date == "%" && t_date != "%")
            str += " and " + col_name + " <= '" + t_date + "'";

        return str + " ";
    }
    /// <summary>
    /// Builds the sales summary per item and branch over items_cost_calc for one company. Only
    /// tr_type 1 rows count: f3 is o_q of rows with is_back 0 minus i_q of rows with is_back 1; f4
    /// is o_q*o_u minus i_q*i_u; f6 is o_q*n_u minus i_q*r_u; f5 is f4 minus f6. The having clause
    /// drops item and branch pairs whose net quantity f3 is zero.
    /// </summary>
    private string get_sql1(string f_date, string t_date) {
        // A tr_type 1 row with o_q 10, o_u 5, n_u 3 and a return row with i_q 2, i_u 5, r_u 3 give
        // f3 = 8, f4 = 50 - 10 = 40, f6 = 30 - 6 = 24 and f5 = 16. f7 adds i_q for tr_type 2
        // without return, tr_type 1 returns, tr_type 3 rows with i_q non-zero and tr_type 0, and
        // subtracts o_q for tr_type 1 without return, tr_type 2 returns and tr_type 3 rows with
        // o_q non-zero, over the same date-filtered rows.
        string str = "select a.item_id as _id, b.name as f1,c.name f2, "
            + "sum( case "
            + " when (a.tr_type=1 and a.is_back=0) "
            + " then a.o_q "
            + " when (a.tr_type=1 and a.is_back=1) "
            + " then a.i_q*-1 else 0 end) as f3, "
            + " sum( "
            + " case "
            + " when (a.tr_type=1 and a.is_back=0) "
            + " then a.o_q*a.o_u "
            + " when (a.tr_type=1 and a.is_back=1) "
            + " then -1*a.i_q*a.i_u "
            + " else 0 end) f4, "
            + " sum("
            + " case  "
            + " when (a.tr_type=1 and a.is_back=0) "
            + " then a.o_q*a.n_u "
            + " when (a.tr_type=1 and a.is_back=1) "
            + " then -1*a.i_q*a.r_u "
            + " else 0 end) f6, "
            + " sum( "
            + " case "
            + " when (a.tr_type=1 and a.is_back=0) "
            + " then a.o_q*a.o_u "
            + " when (a.tr_type=1 and a.is_back=1) "
            + " then -1*a.i_q*a.i_u "
            + " else 0 end)  "
            + " -sum("
            + " case  "
            + " when (a.tr_type=1 and a.is_back=0) "
            + " then a.o_q*a.n_u "
            + " when (a.tr_type=1 and a.is_back=1) "
            + " then -1*a.i_q*a.r_u "
            + " else 0 end)  f5, "
            + " sum( "
            + " case "
            + " when ( "
            + "   (a.tr_type=2 and a.is_back=0)  or (a.tr_type=1 and a.is_back=1) or (a.tr_type=3 and a.i_q<>0) or a.tr_type=0) "
            + " then a.i_q "
            + " else 0 end) - sum( "
            + " case when ( "
            + "(a.tr_type=1 and a.is_back=0)  or (a.tr_type=2 and a.is_back=1) or (a.tr_type=3 and a.o_q<>0)) then a.o_q "
            + " else 0 end) f7,"
            + "0 f8,'' f9,"
            + "COALESCE((select code from units where id=c.unit_id),'') f10 "
            + " from "
            + " items_cost_calc a,"
            + " branches b,"
            + " items c "
            + " where "
            + " a.item_id=c.id and a.br_id=b.id and c.comp_id=? "
            + date_query("a.date_", f_date, t_date)
            + " 	group by b.id,b.name,c.id,c.name,a.item_id,a.br_id "
            + "  having sum( "
            + " case  "
            + " when (a.tr_type=1 and a.is_back=0) "
            + " then a.o_q "
            + " when (a.tr_type=1 and a.is_back=1) "
            + " then a.i_q*-1 else 0 end) <>0 "
            + " order by a.item_id,a.br_id ";

        // f8 and f9 are fixed values, and f10 is the code of the item's unit, or empty text when
        // none is found.
        return str;
    }
    /// <summary>
    /// Lists each tr_type 1 row of items_cost_calc for one company, item name and branch name, the
    /// placeholders in that order. f2 is the signed quantity, negative when is_back is 1; f3 is the
    /// unit price, o_u or i_u; f4 is n_u or r_u by is_back; f5 is the row's profit computed as in
    /// get_sql1; f6 is n_q and f7 is bill_no2.
    /// </summary>
    private string get_sql2(string f_date, string t_date) {
        string str = "select a.bill_id as _id, a.date_ as f1, "
+ "( case  when (a.tr_type=1 and a.is_back=0) "
+ " then a.o_q "
+ " when (a.tr_type=1 and a.is_back=1) "
+ " then -1*a.i_q "
+ " else 0 end) as f2, "
+ "( case when (a.tr_type=1 and a.is_back=0) "
+ " then a.o_u "
+ " when (a.tr_type=1 and a.is_back=1) "
+ " then a.i_u "
+ " else 0 end) as f3, "
+ "(case when a.is_back=0 then a.n_u "
+ " when a.is_back=1 then a.r_u "
+ " else 0 end) f4, "
+ "( case when (a.tr_type=1 and a.is_back=0) "
+ " then a.o_q*a.o_u "
+ " when (a.tr_type=1 and a.is_back=1) "
+ "  then -1*a.i_q*a.i_u "
+ " else 0 end) "
+ " -"
+ "(case when (a.tr_type=1 and a.is_back=0) "
+ "  then a.o_q*a.n_u "
+ " when (a.tr_type=1 and a.is_back=1) "
+ "  then -1*a.i_q*a.r_u "
+ " else 0 end) "
+ " f5, "
+ " a.n_q f6,a.bill_no2 f7,a.tr_type f8"
+ " from "
+ " items_cost_calc a,"
+ " branches b,"
+ " items c "
+ " where "
+ " a.item_id=c.id and a.br_id=b.id "
+ " and c.comp_id=? and c.name=? and b.name=? and "
+ " (a.tr_type=1 ) "
+ date_query("a.date_", f_date, t_date)
+ " order by a.item_id,a.br_id,a.bill_id ";

        return str;
    }
    /// <summary>
    /// Uses the same sums as get_sql1, grouped per customer, branch and item by joining
    /// items_cost_calc to bills on bill_id. The customer name comes from customers when one matches
    /// cus_id and company, and falls back to the bill's param2; param2 is in the group by, so bills
    /// with different fallback names form separate rows. f9 and f10 are the item name and id.
    /// </summary>
    private string get_sql3(string f_date, string t_date) {
        string str =
 "select c.cus_id as _id, b.name as f1,COALESCE((select name from customers where id=c.cus_id and comp_id=c.comp_id),c.param2) f2, "
+ "sum( case "
+ " when (a.tr_type=1 and a.is_back=0) "
+ " then a.o_q "
+ " when (a.tr_type=1 and a.is_back=1) "
+ " then a.i_q*-1 else 0 end) as f3, "
+ " sum( "
+ " case "
+ " when (a.tr_type=1 and a.is_back=0) "
+ " then a.o_q*a.o_u "
+ " when (a.tr_type=1 and a.is_back=1) "
+ " then -1*a.i_q*a.i_u "
+ " else 0 end) f4, "
+ " sum("
+ " case  "
+ " when (a.tr_type=1 and a.is_back=0) "
+ " then a.o_q*a.n_u "
+ " when (a.tr_type=1 and a.is_back=1) "
+ " then -1*a.i_q*a.r_u "
+ " else 0 end) f6, "
+ " sum( "
+ " case "
+ " when (a.tr_type=1 and a.is_back=0) "
+ " then a.o_q*a.o_u "
+ " when (a.tr_type=1 and a.is_back=1) "
+ " then -1*a.i_q*a.i_u  "
+ " else 0 end)  "
+ " -sum("
+ " case  "
+ " when (a.tr_type=1 and a.is_back=0) "
+ " then a.o_q*a.n_u "
+ " when (a.tr_type=1 and a.is_back=1) "
+ " then -1*a.i_q*a.r_u "
+ " else 0 end)  f5, "
+ " sum( "
+ " case "
+ " when ( "
+ "   (a.tr_type=2 and a.is_back=0)  or (a.tr_type=1 and a.is_back=1) or (a.tr_type=3 and a.i_q<>0) or a.tr_type=0) "
+ " then a.i_q "
+ " else 0 end) - sum( "
+ " case when ( "
+ "(a.tr_type=1 and a.is_back=0)  or (a.tr_type=2 and a.is_back=1) or (a.tr_type=3 and a.o_q<>0)) then a.o_q "
+ " else 0 end) f7,0 f8,e.name f9,e.id f10 "
+ " from "
+ " items_cost_calc a,"
+ " branches b,"
+ " bills c,"
+ " items e"
+ " where "
+ " a.br_id=b.id and a.bill_id=c.id "
+ " and a.tr_type=1 "
+ " and a.item_id=e.id "
+ " and c.comp_id=? "
+ date_query("a.date_", f_date, t_date)
+ " 	group by b.id,b.name,c.cus_id,e.id,e.name,a.br_id,c.comp_id,c.param2 "
+ "  having sum( "
+ " case  "
+ " when (a.tr_type=1 and a.is_back=0) "
+ " then a.o_q "
+ " when (a.tr_type=1 and a.is_back=1) "
+ " then a.i_q*-1 else 0 end) <>0 "
+ " order by c.cus_id,a.br_id ";

        return str;
    }
    /// <summary>
    /// Lists the items_cost_calc rows behind one row of report 3: branch name, item name and a.name
    /// must equal the three text parameters, then the company, in that order. Columns match
    /// get_sql2, plus bill_no2 and tr_type, which the callback shared by reports 7, 8 and 9 reads
    /// to open the bill. The date clause holds no ?, so its place before the placeholders does not
    /// change their order.
    /// </summary>
    private string get_sql3_(string f_date, string t_date) {
        string str = "select a.bill_id as _id,a.bill_no2, a.date_ as f1, "
+ "( case  when (a.tr_type=1 and a.is_back=0) "
+ " then a.o_q "
+ " when (a.tr_type=1 and a.is_back=1) "
+ " then -1*a.i_q "
+ " else 0 end) as f2, "
+ "( case when (a.tr_type=1 and a.is_back=0) "
+ " then a.o_u "
+ " when (a.tr_type=1 and a.is_back=1) "
+ " then a.i_u "
+ " else 0 end) as f3, "
+ "(case when a.is_back=0 then a.n_u "
+ " when a.is_back=1 then a.r_u "
+ " else 0 end) f4, "
+ "( case when (a.tr_type=1 and a.is_back=0) "
+ " then a.o_q*a.o_u "
+ " when (a.tr_type=1 and a.is_back=1) "
+ "  then -1*a.i_q*a.i_u "
+ " else 0 end) "
+ " -"
+ "(case when (a.tr_type=1 and a.is_back=0) "
+ "  then a.o_q*a.n_u "
+ " when (a.tr_type=1 and a.is_back=1) "
+ "  then -1*a.i_q*a.r_u "
+ " else 0 end) "
+ " f5, "
+ " a.n_q f6,a.bill_no2 f7,a.tr_type "
+ " from "
+ " items_cost_calc a,"
+ " branches b,"
+ " items c "
+ " where "
+ " a.item_id=c.id and a.br_id=b.id "
+ "  "
+ date_query("a.date_", f_date, t_date)
+ " and b.name=? and c.name=? and a.name=? and c.comp_id=? "
+ " order by a.item_id,a.br_id,a.bill_id ";
        return str;
    }
    /// <summary>
    /// Computes a net balance per account. For each view row the inner select takes a signed amount
    /// v, -out_ when t_cus_id equals b_id and in*out_ otherwise, and per f_id sets f2 to the
    /// absolute sum of negative v minus the absolute sum of non-negative v; v values of -30 and 50
    /// give 30 - 50 = -20. Rows with b_id '-14' or an f_id whose text starts with 3, 4, 11, 23 or
    /// 21 are excluded.
    /// </summary>
    private string get_sql4(string f_date, string t_date) {
        // A union adds one row with _id '11999' and cus_id -1000000 holding minus
        // get_items_cost_total for t_date and the company; t_date is written in as a literal, so
        // "%" reaches the function unchanged when there is no end date. The outer select sums f2
        // per account and splits it: a total of -20 becomes f2 = 20, f3 = 0, and a total of 80
        // becomes f2 = 0, f3 = 80. Accounts netting to zero are dropped by the having clause.
        string str = @"select 
a._id,a.cus_id,a.f1,(case when sum(a.f2)<=0 then abs(sum(a.f2)) else 0 end)  f2,(case when sum(a.f2)>0 then abs(sum(a.f2)) else 0 end)  f3
        from
        (
			  
			  select a.f_id||'' as _id,0 cus_id, a.f_name f1,                                            
(COALESCE(abs( sum(case when (case when (a.t_cus_id=a.b_id) then -1*a.out_ else   
                          (a.in*a.out_) end)>= 0 then 0 else  (case when (a.t_cus_id=a.b_id) then -1*a.out_ else   
                          (a.in*a.out_) end)  end )),0) 
    			  -COALESCE(abs(sum(case when (case when (a.t_cus_id=a.b_id) then -1*a.out_ else   
                          (a.in*a.out_) end)>= 0 then  (case when (a.t_cus_id=a.b_id) then -1*a.out_ else   
                          (a.in*a.out_) end) else 0 end )),0))  AS f2,  					    
                          0 f3,0 f4  
    					 ,2 f5,a.date_ ,0 f6,'' f7				    
                         FROM cus_tr_curr_view a   
                          where  a.a_id is not null and a.comp_id=?    and (a.b_id!= '-14' and a.f_id::text not like '3%'  and a.f_id::text not like '4%' and a.f_id::text not like '11%' and a.f_id::text not like '23%' and a.f_id::text not like '21%')  
" + date_query("a.date_", f_date, t_date) + @"                          group by a.f_name,a.f_id ,a.date_
 union all select '11999',-1000000,'البضاعة',-1*get_items_cost_total('" + t_date + @"',?) ,0,0,1,date(now()),0,''         				  order by 1 ,2) a 					 group by  a._id,a.cus_id,a.f1,a.f5,a.f6,a.f7
 having (sum(a.f2) +sum(a.f3))!=0     				  order by a._id ,a.f6,a.cus_id ,a.f7 
";
        return str;
    }

    /// <summary>
    /// Computes currency differences over rows whose d_id is not 0. With the signed-sum pattern of
    /// get_sql4, f2 is the balance built from out_ and f3 the balance built from out; f4 is f3
    /// times the currency_price valid on t_date, or on today when t_date is "%", minus f2. f3 =
    /// 100, price 3 and f2 = 280 give f4 = 20. When no price row covers that date, the product and
    /// f4 are null.
    /// </summary>
    private string get_sql5(string f_date, string t_date) {
        // The first select (f5 = 1, cus_id -100) groups per f_id and appends the parent account
        // name to f1; the second (f5 = 2) groups the same filtered rows per f_id and b_id. The
        // outer select sums each group, keeps only those whose f4 sum is non-zero, and orders by
        // _id, f6, cus_id and f7.
        string str = @" select a._id,a.cus_id,a.f1,sum(a.f2) f2,sum(a.f3) f3,sum(a.f4) f4,a.f5,a.f6,a.f7
  from
  (
  select a.f_id||'' as _id,-100 cus_id, a.f_name||COALESCE('-'||(select aa.name from account_tree aa,account_tree bb where aa.id=bb.parent_id and bb.id=a.f_id ) ,'') f1, 
  COALESCE(abs( sum(case when (case when (a.t_cus_id=a.b_id) then -1*a.out_ else 
  (a.in*a.out_) end)>= 0 then 0 else  (case when (a.t_cus_id=a.b_id) then -1*a.out_ else 
  (a.in*a.out_) end)  end )),0) 
    -COALESCE(abs(sum(case when (case when (a.t_cus_id=a.b_id) then -1*a.out_ else 
  (a.in*a.out_) end)>= 0 then  (case when (a.t_cus_id=a.b_id) then -1*a.out_ else 
  (a.in*a.out_) end) else 0 end )),0) AS f2,  COALESCE(abs( sum(case when (case when (a.t_cus_id=a.b_id) then -1*a.out else 
  (a.in*a.out) end)>= 0 then 0 else  (case when (a.t_cus_id=a.b_id) then -1*a.out else 
  (a.in*a.out) end)  end )),0) 
    -COALESCE(abs(sum(case when (case when (a.t_cus_id=a.b_id) then -1*a.out else 
  (a.in*a.out) end)>= 0 then  (case when (a.t_cus_id=a.b_id) then -1*a.out else 
  (a.in*a.out) end) else 0 end )),0) 
 f3,
   (COALESCE(abs( sum(case when (case when (a.t_cus_id=a.b_id) then -1*a.out else 
  (a.in*a.out) end)>= 0 then 0 else  (case when (a.t_cus_id=a.b_id) then -1*a.out else 
  (a.in*a.out) end)  end )),0) 
    -COALESCE(abs(sum(case when (case when (a.t_cus_id=a.b_id) then -1*a.out else 
  (a.in*a.out) end)>= 0 then  (case when (a.t_cus_id=a.b_id) then -1*a.out else 
  (a.in*a.out) end) else 0 end )),0) 
    ) *(select price from currency_price where curr_id=a.curr_id " + (t_date == "%" ? " and date(now())" : " and '" + t_date + "'") + @" between f_date and COALESCE(t_date," + (t_date == "%" ? "  date(now())" : "'" + t_date + "'") + @" ))
   -( 
  COALESCE(abs( sum(case when (case when (a.t_cus_id=a.b_id) then -1*a.out_ else 
  (a.in*a.out_) end)>= 0 then 0 else  (case when (a.t_cus_id=a.b_id) then -1*a.out_ else 
  (a.in*a.out_) end)  end )),0) 
    -COALESCE(abs(sum(case when (case when (a.t_cus_id=a.b_id) then -1*a.out_ else 
  (a.in*a.out_) end)>= 0 then  (case when (a.t_cus_id=a.b_id) then -1*a.out_ else 
  (a.in*a.out_) end) else 0 end )),0)) as f4 
   ,1 f5,a.date_,a.d_id f6,a.d_name f7
  FROM cus_tr_curr_view a 
  where  a.a_id is not null and a.comp_id=?  and a.d_id!=0 
" + date_query("a.date_", f_date, t_date) + @"
    group by a.f_name,a.f_id ,a.date_,a.d_id,a.d_name,a.curr_id 
    union all
    
    select a.f_id||'' as _id,a.b_id cus_id, a.b_name f1,  
  COALESCE(abs( sum(case when (case when (a.t_cus_id=a.b_id) then -1*a.out_ else 
  (a.in*a.out_) end)>= 0 then 0 else  (case when (a.t_cus_id=a.b_id) then -1*a.out_ else 
  (a.in*a.out_) end)  end )),0) 
    -COALESCE(abs(sum(case when (case when (a.t_cus_id=a.b_id) then -1*a.out_ else 
  (a.in*a.out_) end)>= 0 then  (case when (a.t_cus_id=a.b_id) then -1*a.out_ else 
  (a.in*a.out_) end) else 0 end )),0)
    AS f2,    
  COALESCE(abs( sum(case when (case when (a.t_cus_id=a.b_id) then -1*a.out else 
  (a.in*a.out) end)>= 0 then 0 else  (case when (a.t_cus_id=a.b_id) then -1*a.out else 
  (a.in*a.out) end)  end )),0) 
    -COALESCE(abs(sum(case when (case when (a.t_cus_id=a.b_id) then -1*a.out else 
  (a.in*a.out) end)>= 0 then  (case when (a.t_cus_id=a.b_id) then -1*a.out else 
  (a.in*a.out) end) else 0 end )),0) 
    AS f3,
   
   (COALESCE(abs( sum(case when (case when (a.t_cus_id=a.b_id) then -1*a.out else 
  (a.in*a.out) end)>= 0 then 0 else  (case when (a.t_cus_id=a.b_id) then -1*a.out else 
  (a.in*a.out) end)  end )),0) 
    -COALESCE(abs(sum(case when (case when (a.t_cus_id=a.b_id) then -1*a.out else 
  (a.in*a.out) end)>= 0 then  (case when (a.t_cus_id=a.b_id) then -1*a.out else 
  (a.in*a.out) end) else 0 end )),0) 
    ) *(select price from currency_price where curr_id=a.curr_id " + (t_date == "%" ? " and date(now())" : " and '" + t_date + "'") + @" between f_date and COALESCE(t_date," + (t_date == "%" ? "  date(now())" : "'" + t_date + "'") + @" ))
   -( 
  COALESCE(abs( sum(case when (case when (a.t_cus_id=a.b_id) then -1*a.out_ else 
  (a.in*a.out_) end)>= 0 then 0 else  (case when (a.t_cus_id=a.b_id) then -1*a.out_ else 
  (a.in*a.out_) end)  end )),0) 
    -COALESCE(abs(sum(case when (case when (a.t_cus_id=a.b_id) then -1*a.out_ else 
  (a.in*a.out_) end)>= 0 then  (case when (a.t_cus_id=a.b_id) then -1*a.out_ else 
  (a.in*a.out_) end) else 0 end )),0)) as f4  
   ,2 f5,a.date_ ,a.d_id f6,a.d_name f7   
 FROM cus_tr_curr_view a 
  where  a.a_id is not null and a.comp_id=?  and a.d_id!=0
" + date_query("a.date_", f_date, t_date) + @"
    group by a.f_name,a.f_id,a.b_id ,a.date_,a.d_id,a.d_name,a.curr_id,a.b_name 
    order by 1,2) a  group by  a._id,a.cus_id,a.f1,a.f5,a.f6,a.f7
     having (sum(a.f4) )!=0     					
	 order by a._id,a.f6,a.cus_id,a.f7 ";

        return str;
    }

    /// <summary>
    /// Groups bill lines, bill_transactions joined to bills, per customer, item, bill type,
    /// tr_type, is_back, curr_price, branch and currency for one company and transaction type. f4
    /// is the quantity sum and f5 the sum of qty*u_val times (sls_u_price + cost_price - d_amount),
    /// with each null price part counted as 0. is_back and curr_price stay in the grouping so
    /// CustomSummaryCalculate can sign and convert each row's f5.
    /// </summary>
    private string get_sql6(string f_date, string t_date) {
        string str = @"select  a.cus_id _id,d.id item_id,
a.cus_id cus_id,a.tr_type tr_type,a.is_back,a.curr_price,
COALESCE((select name from customers where id=a.cus_id and comp_id=a.comp_id),a.param2) f1,d.name f2,f.name f3,sum(b.qty) f4,
sum((b.qty*b.u_val) * (COALESCE(b.sls_u_price, 0) + COALESCE(b.cost_price, 0)- COALESCE(b.d_amount, 0))) f5,c.name f6
,e.name f7
    from bills a, bill_transactions b,branches c, items d,bill_type f,currency e
      where a.id = b.bill_id
and a.curr_id=e.id
 and a.comp_id=? and a.br_id=c.id 
and b.item_id = d.id and a.bill_type=f.id
and a.tr_type = ? " + date_query("a.date_", f_date, t_date)
            + @"
group by a.cus_id,d.id,d.name,f.id,f.name,a.tr_type,a.is_back,a.curr_price,a.comp_id,a.param2,c.name,e.name";

        return str;
    }
    /// <summary>
    /// Returns per-bill quantities and values for one transaction type, item and customer; the
    /// placeholders are company, type, item and customer in that order, the date clause between
    /// them holding none. f6 is the sum of qty times (sls_u_price + cost_price), with nulls counted
    /// as 0.
    /// </summary>
    private string get_sql7(string f_date, string t_date) {
        string str = @"select  a.id _id,a.tr_type,d.id item_id,
a.bill_no2 f1,a.date_ f2,f.name f3,d.name f4,sum(b.qty) f5,
sum(b.qty * (COALESCE(b.sls_u_price, 0) + COALESCE(b.cost_price, 0))) f6
    from bills a, bill_transactions b, items d,bill_type f
      where a.id = b.bill_id
 and a.comp_id=? " + date_query("a.date_", f_date, t_date)
            + @"
and b.item_id = d.id and a.bill_type=f.id
and a.tr_type = ? and b.item_id=? and a.cus_id=?
group by a.cus_id,d.id,d.name,f.id,f.name,a.id,a.date_,a.bill_no2,a.tr_type";

        return str;
    }

    /// <summary>
    /// Lists bill headers for one company, user and transaction type, newest first, with bill type,
    /// customer (or the param2 fallback), branch and currency names placed before all bill columns
    /// (a.*). Those raw columns, among them amount, tax_amount, curr_price, is_back, d_amount and
    /// due_date, feed the grid columns and the custom total.
    /// </summary>
    private string get_sql9(string f_date, string t_date) {
        string str = @"select a.id as _id, b.name bill_type_name,
        COALESCE((select name from customers where id=a.cus_id and comp_id=a.comp_id),a.param2)  cus_name
        ,d.name br_name,e.name curr_name, a.*
from bills a,bill_type b,branches d,currency e
where a.bill_type=b.id 
and a.br_id=d.id and a.curr_id=e.id
         and  a.comp_id=? 
			 and check_user(a.r_user_id,?) and a.tr_type=? " + date_query("a.date_", f_date, t_date)
         + @"
order by a.date_ desc,a.id desc";

        return str;
    }

    /// <summary>
    /// Builds the movement list from transactions_v, taking each row once for every company
    /// customer that appears as its cus_id or t_cus_id. _in is 0 when that customer is the t_cus_id
    /// side and in+1 otherwise, so it is also 0 when in is -1. When _in is 0, amount is -out and
    /// db_amount is out; otherwise amount is out and cr_amount is out. in = 1 and out = 50 on the
    /// cus_id side give _in 2, amount 50, cr_amount 50 and db_amount 0.
    /// </summary>
    private string get_sql10(string f_date, string t_date) {
        // doc_type describes the source: for bill_id above 0 the bill's transaction and bill type
        // names, prefixed with the return word when is_back is 1, then '#' and the remarks or
        // bill_no2; for -1 and -2 a tran_type name; for -3 two tran_type names; for 0 a fixed
        // journal label. p_id2, b_tr_type, cus_name, fund_name, cr_amount and db_amount are the
        // fields the id 10 callback reads.
        string str = @" SELECT a.ID as _id, 
              
                a.date_ as date_,
(case when (case when (a.t_cus_id=b.id) then 0 else  (a.in+1) end)=0 then -1*out else a.out end) as amount ,d.name curr_name
                ,(case when (a.t_cus_id=b.id) then 'من '||(select name from customers where id=a.cus_id and comp_id=b.comp_id)||'//'||a.remarks 
                 when (a.cus_id=b.id and a.t_cus_id is not null) then 'لـ '
				  ||(select name from customers where id=a.t_cus_id and comp_id=b.comp_id)||'//'||a.remarks 
                  else (a.remarks) end)  as remarks  
                ,(case when (a.t_cus_id=b.id) then 0 else  (a.in+1) end)  as _in
                ,0 as Bal, 
                a.date_ d,
                a.date_  d2,
                b.name cus_name,a.param1 param1,
                a.bill_id bill_id 
                ,a.remarks as org_remarks,
                (case when a.bill_id>0 then a.p_ref_no::text 
                when a.p_id=0 then '0'||a.id::text
                when a.p_ref_no::text='' or a.p_ref_no is null then a.p_id::text else a.p_ref_no::text end) p_id 
                 ,(case when (a.t_cus_id=b.id) then 
				   (select name from customers where id=a.cus_id and comp_id=b.comp_id) 
                 when (a.cus_id=b.id and a.t_cus_id is not null) then (select name from customers 
                 where id=a.t_cus_id and comp_id=b.comp_id) else '-' end) other_account,
                 (case when a.bill_id>0 then (select (case when aa.is_back=1 then 'مرتجع ' else '' end)||
                cc.name||' '||bb.name from bills aa,bill_type bb,
                 tran_type cc where aa.id=a.bill_id  
                 and aa.bill_type=bb.id and aa.tr_type=cc.id)
				 ||(case when length(a.remarks)>0 then '#'||a.remarks 
					else (select '#'||bill_no2 from bills where id=a.bill_id) end) 
                 when  a.bill_id in (-1,-2) then (select cc.name from tran_type cc where cc.id=a.bill_id) 
				  ||(case when length(a.remarks)>0 then '#'||a.remarks else '#'
					 ||COALESCE( a.p_ref_no,a.id) end)
                 when  a.bill_id =-3 then (select dd.name||' '||cc.name from tran_type cc,
                 tran_type dd  where cc.id=a.tr_type and dd.id=a.bill_id) 
				  ||(case when length(a.remarks)>0 then '#'||a.remarks else '#'||a.p_ref_no end)
                 when a.bill_id=0 then 'قيد يومي'  else '' end)  doc_type,b.acc_p_id as p_acc_id ,
				 (case when a.bill_id>0 then (select tr_type from bills where id=a.bill_id) else 0 end) b_tr_type
				 ,a.tr_type,a.p_ref_no,a.p_id p_id2,
				  (case when (case when (a.t_cus_id=b.id) then 0 else  (a.in+1) end)=0 then 0 else a.out end) cr_amount,
				 (case when (case when (a.t_cus_id=b.id) then 0 else  (a.in+1) end)=0 then a.out else 0 end) db_amount,
				 b.id b_id,(select name from customers where id=a.fund_id and comp_id=b.comp_id) fund_name,a.cus_id
                 FROM transactions_v AS a, customers AS b ,currency d
              
                WHERE (a.cus_id = b.id or a.t_cus_id=b.id) and a.curr_id=d.id 
				and  b.comp_id=? and a.comp_id=b.comp_id
			 and check_user(a.r_user_id,?)
			 
				" + date_query("a.date_", f_date, t_date)
         + @"
ORDER BY (d2) desc ,1 desc";

        return str;
    }
    /// <summary>
    /// Lists transactions_v rows with bill_id -2 and in = 1, one row per p_id and its grouping
    /// fields, highest max_id first. p_amount converts each out into the entry's currency as
    /// out*curr_price/p_curr_price, with a zero price read as 1; out 100, curr_price 2 and
    /// p_curr_price 4 add 50.
    /// </summary>
    private string get_sql11(string f_date, string t_date) {
        string str = @" SELECT distinct a.p_id ,a.p_date p_date  ,
            (case when a.in=1 then sum((a.in*out 
            *(case when curr_price=0 then 1 else curr_price end ) 
            /(case when p_curr_price=0 then 1 else p_curr_price end ) 
            )) 
             else 0 end ) 
             p_amount 
            , a.p_remarks p_remarks , 
            (select h.name from currency h where h.id=a.p_curr_id)
curr_name, 
(select h.name from customers h where h.id=a.cash_id and h.comp_id=a.comp_id ) cash_name, 
(select h.name from tran_type h where h.id=a.bill_id) doc_type, 
            a.p_ref_no p_ref_no ,max(a.id) max_id,a.tr_type
             from transactions_v a   
             where  a.bill_id=-2 and a.in=1
				and  a.comp_id=? 
			 and check_user(a.r_user_id,?) " + date_query("a.date_", f_date, t_date) + @"
 group by
a.p_id,a.comp_id,a.p_date,a.p_remarks,a.p_curr_id,a.p_ref_no,a.in ,a.cash_id,a.tr_type ,a.bill_id
            order by max_id desc,a.p_date
desc,a.p_id desc 
";

        return str;
    }

    /// <summary>
    /// Builds the movement ledger for one item, branch and company, the placeholders in that order,
    /// plus the e_date text when end_date_flag is true. f4 is incoming quantity: tr_type 2 or 21
    /// without return, tr_type 1 returns, tr_type 3 with i_q, tr_type 0, and tr_type 4 with adj_id
    /// 2 or 4. f5 is outgoing: tr_type 1 or 11 without return, tr_type 2 returns, tr_type 3 with
    /// o_q, and tr_type 4 with any other adj_id. Quantities are rounded to 3 decimals.
    /// </summary>
    private string get_sql13(string f_date, string t_date, bool end_date_flag=true) {
        // With end_date_flag, f6 is a running balance: a correlated subquery sums f4 minus f5 over
        // items_cost_calc rows of the same item and e_date, null compared as empty text, whose
        // rowid is not above the current row's; rows with f4 of 5, 0, 0 and f5 of 0, 2, 1 give 5,
        // 3, 2. Without the flag f6 is n_q rounded and the e_date filter is left out, so three
        // placeholders remain, as create_grid expects.
        string str = @"select a.bill_id as _id,(case when a.is_back=1 then 'مرتجع'||' ' else '' end ) 
                 ||b.name f1,a.date_ f2, a.name||'#'||a.bill_no2  f3,  
                 round(( case when ( (a.tr_type in(2,21) and a.is_back=0)  or (a.tr_type=1 and a.is_back=1)  
                 or (a.tr_type=3 and a.i_q<>0) or a.tr_type=0 or (a.tr_type=4 and a.adj_id in(2,4)))
						then a.i_q else 0 end)::numeric,3) as f4 ,
round(( case when ( (a.tr_type in(2,21) and a.is_back=0)    
                 or (a.tr_type=3 and a.i_q<>0) or a.tr_type=0) then a.i_u 
                  when (a.tr_type=1 and a.is_back=1) then a.r_u --fix return sales issue report
                  when  (a.tr_type=4 and a.adj_id in(2,4)) 
						then a.i_u else 0 end)::numeric,3) as f4_ 						
                 ,round(( case when ( (a.tr_type in(1,11) and a.is_back=0)  or (a.tr_type=2 and a.is_back=1)  
                 or (a.tr_type=3 and a.o_q<>0) or (a.tr_type=4 and a.adj_id not in(2,4))) 
						 then a.o_q else 0 end)::numeric,3) as f5  
				 ,round(( case when ( (a.tr_type in(1,11) and a.is_back=0)  
                  or (a.tr_type=2 and a.is_back=1) or (a.tr_type=3 and a.o_q<>0)) then a.o_u  
                  when  (a.tr_type=4 and a.adj_id not in(2,4)) 
						 then a.o_u else 0 end)::numeric,3) f5_  
                 ,round(( case when ( (a.tr_type in(1,11) and a.is_back=0)  
                  or (a.tr_type=2 and a.is_back=1) or (a.tr_type=3 and a.o_q<>0)) then a.o_u  
                  when  (a.tr_type=4 and a.adj_id not in(2,4)) 
						 then a.o_u else 0 end)::numeric,3) f5_ ,

                 " + (end_date_flag?
                 @"(select sum(round(( case when ( (pr.tr_type in(2,21) and pr.is_back=0)  or (pr.tr_type=1 and pr.is_back=1)  
                 or (pr.tr_type=3 and pr.i_q<>0) or pr.tr_type=0 or (pr.tr_type=4 and pr.adj_id in(2,4)))
						then pr.i_q else 0 end)::numeric,3)-round(( case when ( (pr.tr_type in(1,11) and pr.is_back=0)  or (pr.tr_type=2 and pr.is_back=1)  
                 or (pr.tr_type=3 and pr.o_q<>0) or (pr.tr_type=4 and pr.adj_id not in(2,4))) 
						 then pr.o_q else 0 end)::numeric,3)) 
from items_cost_calc pr where pr.item_id=a.item_id and COALESCE(pr.e_date::text,'')=COALESCE(a.e_date::text,'')
and pr.rowid<=a.rowid)":" round(a.n_q::numeric,3) ")+
                 @" f6,a.bill_no2 f7,  
                 round(( case when ( (a.tr_type in(2,21) and a.is_back=0)    
                 or (a.tr_type=3 and a.i_q<>0) or a.tr_type=0) then a.i_q*a.i_u 
                  when (a.tr_type=1 and a.is_back=1) then a.i_q*a.r_u --fix return sales issue report
                  when  (a.tr_type=4 and a.adj_id in(2,4)) 
						then a.i_q*a.i_u else 0 end)::numeric,3) f8  
                 ,round(( case when ( (a.tr_type in(1,11) and a.is_back=0)  
                  or (a.tr_type=2 and a.is_back=1) or (a.tr_type=3 and a.o_q<>0)) then a.o_q*a.o_u  
                  when  (a.tr_type=4 and a.adj_id not in(2,4)) 
						 then a.o_q*a.o_u else 0 end)::numeric,3) f9  
                 ,round(a.n_u::numeric,3) f10,round(a.n_t::numeric,3) f11,a.name f12,a.tr_type f13,b.name item_name,
				 d.id br_id,d.name br_name  ,
				 (select name from units where id=c.unit_id) base_unit,a.bill_id,a.tr_type bill_tr_type
,COALESCE(a.e_date::text,'') f11             
from items_cost_calc a,tran_type b,items c,branches d  
                  where a.tr_type=b.id and a.item_id=c.id and a.br_id=d.id 
				  and a.item_id=? and d.id=? and c.comp_id=? " + (end_date_flag ? @" and COALESCE(a.e_date::text,'')=trim(?) " : "")
                    + date_query("a.date_", f_date, t_date)
                    + @" order by a.item_id,a.date_,a.bill_id ";

        // f8 and f9 are incoming and outgoing values, quantity times unit price, and base_unit is
        // the name of the item's unit.
        return str;
    }
    /// <summary>
    /// Builds rows shaped like those of get_sql13 without the item, branch and expiry filters:
    /// every items_cost_calc row of the company in the date range, newest date and bill first, with
    /// f6 from n_q, item and branch names, and the base unit. The company is the only placeholder.
    /// </summary>
    private string get_sql15(string f_date, string t_date) {
        string str = @"select a.bill_id as _id,(case when a.is_back=1 then 'مرتجع'||' ' else '' end ) 
                 ||b.name f1,a.date_ f2, a.name||'#'||a.bill_no2  f3,  
                 round(( case when ( (a.tr_type in(2,21) and a.is_back=0)  or (a.tr_type=1 and a.is_back=1)  
                 or (a.tr_type=3 and a.i_q<>0) or a.tr_type=0 or (a.tr_type=4 and a.adj_id in(2,4)))
						then a.i_q else 0 end)::numeric,3) as f4 ,
round(( case when ( (a.tr_type in(2,21) and a.is_back=0)    
                 or (a.tr_type=3 and a.i_q<>0) or a.tr_type=0) then a.i_u 
                  when (a.tr_type=1 and a.is_back=1) then a.r_u --fix return sales issue report
                  when  (a.tr_type=4 and a.adj_id in(2,4)) 
						then a.i_u else 0 end)::numeric,3) as f4_ 						
                 ,round(( case when ( (a.tr_type in(1,11) and a.is_back=0)  or (a.tr_type=2 and a.is_back=1)  
                 or (a.tr_type=3 and a.o_q<>0) or (a.tr_type=4 and a.adj_id not in(2,4))) 
						 then a.o_q else 0 end)::numeric,3) as f5  
				 ,round(( case when ( (a.tr_type in(1,11) and a.is_back=0)  
                  or (a.tr_type=2 and a.is_back=1) or (a.tr_type=3 and a.o_q<>0)) then a.o_u  
                  when  (a.tr_type=4 and a.adj_id not in(2,4)) 
						 then a.o_u else 0 end)::numeric,3) f5_  
                 ,round(( case when ( (a.tr_type in(1,11) and a.is_back=0)  
                  or (a.tr_type=2 and a.is_back=1) or (a.tr_type=3 and a.o_q<>0)) then a.o_u  
                  when  (a.tr_type=4 and a.adj_id not in(2,4)) 
						 then a.o_u else 0 end)::numeric,3) f5_ ,

                

round(a.n_q::numeric,3) f6,a.bill_no2 f7,  
                 round(( case when ( (a.tr_type in(2,21) and a.is_back=0)    
                 or (a.tr_type=3 and a.i_q<>0) or a.tr_type=0) then a.i_q*a.i_u 
                  when (a.tr_type=1 and a.is_back=1) then a.i_q*a.r_u --fix return sales issue report
                  when  (a.tr_type=4 and a.adj_id in(2,4)) 
						then a.i_q*a.i_u else 0 end)::numeric,3) f8  
                 ,round(( case when ( (a.tr_type in(1,11) and a.is_back=0)  
                  or (a.tr_type=2 and a.is_back=1) or (a.tr_type=3 and a.o_q<>0)) then a.o_q*a.o_u  
                  when  (a.tr_type=4 and a.adj_id not in(2,4)) 
						 then a.o_q*a.o_u else 0 end)::numeric,3) f9  
                 ,round(a.n_u::numeric,3) f10,a.tr_type f13,c.name item_name,
				 d.id br_id,d.name br_name  ,
				 (select name from units where id=c.unit_id) base_unit,a.bill_id,a.tr_type bill_tr_type
,COALESCE(a.e_date::text,'') f11            
from items_cost_calc a,tran_type b,items c,branches d  
                  where a.tr_type=b.id and a.item_id=c.id and a.br_id=d.id 
				    and c.comp_id=? " + date_query("a.date_", f_date, t_date)
                    + @" order by a.date_ desc,a.bill_id desc ";

        return str;
    }
    /// <summary>
    /// Returns account balances. get_total_accounts_report2 receives company, from date and to
    /// date, and is right-joined to customers on id_no, so every customer of the company is listed,
    /// including those with no row from the function, whose net_bal becomes 0 through COALESCE.
    /// net_bal is balance + cr1 - db1 rounded to 3 decimals; balance 100, cr1 20 and db1 5 give
    /// 115.
    /// </summary>
    private string get_sql16() {
        string str = @"select a.*,COALESCE(round(a.balance+a.cr1-a.db1,3),0) as net_bal,b.acc_no
                ,b.name cus_name,b.gsm cus_gsm,(select f.name from account_tree f where f.id=b.acc_p_id) p_name
                ,round(a.cr,3) as cr_,round(a.db,3) as db_
                from get_total_accounts_report2(?,?,?) a right join customers b 
                on ( a.id_no=b.id_no )
                where b.comp_id=? ";

        return str;
    }
    /// <summary>
    /// Set by the FindControl lookup in Page_Load and by the editors' own Load handlers;
    /// create_grid treats a null field as no bound.
    /// </summary>
    private DevExpress.Web.ASPxDateEdit f_date_;
    private DevExpress.Web.ASPxDateEdit t_date_;

    /// <summary>
    /// Called at the start of most reports, before the SELECT is set, so the query runs after
    /// recreate_items_calc on the object returned by define_db. Reports 10 and 11 do not call it.
    /// </summary>
    private void refresh_items_calc() {
        DB.fun db = define_db();
        db.recreate_items_calc();
    }

    /// <summary>
    /// Accumulators for CustomSummaryCalculate. Every report branch there resets both at the Start
    /// stage, so values from one summary pass do not carry into the next; which one holds which
    /// field depends on the report.
    /// </summary>
    double totalSumCredit = 0;
    double totalSumDebit = 0;

    /// <summary>
    /// Defaults kept until get_user_info copies the session values at the start of Page_Load.
    /// </summary>
    private string comp_id = "0";
    private string user_id = "1";
    private string br_id = "0";
    /// <summary>
    /// Calls reset_sessions_info, then copies the company, user and branch ids from Session into
    /// the fields; each key must be present or ToString throws on null.
    /// </summary>
    private void get_user_info() {
        reset_sessions_info();
        comp_id = Session["comp_id"].ToString();
        user_id = Session["user_id"].ToString();
        br_id = Session["br_id"].ToString();
    }

    /// <summary>
    /// Creates a text column bound to one data field. Only the amount and net_bal fields get the
    /// text-center CSS class, which reaches the amount column of report 10 and net_bal of report
    /// 16.
    /// </summary>
    protected DevExpress.Web.Bootstrap.BootstrapGridViewTextColumn CreateColumn(String fieldName, string caption) {
        DevExpress.Web.Bootstrap.BootstrapGridViewTextColumn textColumn =
            new DevExpress.Web.Bootstrap.BootstrapGridViewTextColumn();
        textColumn.FieldName = fieldName;
        textColumn.Caption = caption;
        if (fieldName == "amount" || fieldName == "net_bal")
            textColumn.CssClasses.DataCell = "text-center";


        return textColumn;
    }
    /// <summary>
    /// Creates a band holding only a caption; callers add child columns through its Columns
    /// collection, as report 16 does for its two balance groups.
    /// </summary>
    protected DevExpress.Web.Bootstrap.BootstrapGridViewBandColumn CreateBand(string caption) {
        DevExpress.Web.Bootstrap.BootstrapGridViewBandColumn bandColumn =
            new DevExpress.Web.Bootstrap.BootstrapGridViewBandColumn();

        bandColumn.Caption = caption;

        return bandColumn;
    }
    /// <summary>
    /// Creates a date column shown as two-digit day and month and four-digit year.
    /// </summary>
    protected DevExpress.Web.Bootstrap.BootstrapGridViewDateColumn CreateColumn_date(String fieldName, string caption) {
        DevExpress.Web.Bootstrap.BootstrapGridViewDateColumn dateColumn =
            new DevExpress.Web.Bootstrap.BootstrapGridViewDateColumn();
        dateColumn.FieldName = fieldName;
        dateColumn.Caption = caption;
        dateColumn.PropertiesDateEdit.DisplayFormatString = "dd/MM/yyyy";

        return dateColumn;
    }


    /// <summary>
    /// Creates a check-box column, used by report 9 for is_back.
    /// </summary>
    protected DevExpress.Web.Bootstrap.BootstrapGridViewCheckColumn CreateColumn_check(String fieldName, string caption) {
        DevExpress.Web.Bootstrap.BootstrapGridViewCheckColumn checkColumn =
            new DevExpress.Web.Bootstrap.BootstrapGridViewCheckColumn();
        checkColumn.FieldName = fieldName;
        checkColumn.Caption = caption;
        return checkColumn;
    }
    /// <summary>
    /// Creates a spin-edit column for numeric fields; for most of these fields the shown text is
    /// replaced by CustomColumnDisplayText through format_number.
    /// </summary>
    protected DevExpress.Web.Bootstrap.BootstrapGridViewSpinEditColumn CreateColumn_spin(String fieldName, string caption) {
        DevExpress.Web.Bootstrap.BootstrapGridViewSpinEditColumn spinEditColumn =
            new DevExpress.Web.Bootstrap.BootstrapGridViewSpinEditColumn();
        spinEditColumn.FieldName = fieldName;
        spinEditColumn.Caption = caption;

        return spinEditColumn;
    }
    /// <summary>
    /// Handles the grid toolbar by item Name. The export file name is the name query-string value,
    /// or "report" when it is missing. Exports are passed to new DB.fun objects; Import redirects
    /// the whole page, Refresh rebuilds the grid from the current date editor values, and Edit or
    /// any unknown name does nothing.
    /// </summary>
    protected void ASPxGridView1_ToolbarItemClick(object source, DevExpress.Web.Bootstrap.BootstrapGridViewToolbarItemClickEventArgs e) {
        string file_name = Request.QueryString["name"] == null ? "report" : Request.QueryString["name"];
        switch (e.Item.Name) {
            case "ExportToPDF":
                DB.fun db = new DB.fun();
                db.export_pdf(this, ASPxGridView1, file_name);
                break;
            case "ExportToXLS":
                new DB.fun().export_xls(ASPxGridView1, file_name);
                break;
            case "ExportToXLSX":
                new DB.fun().export_xlsx(ASPxGridView1, file_name);
                break;
            case "Import":
                Response.Redirect("excel_import_account.aspx");
                break;
            case "Edit":
                break;
            case "Refresh":
                // create_grid already ran in Page_Load for this request; running it again rebuilds
                // the query, columns and summaries and binds once more.
                create_grid();
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Acts only on the callback parameter "1"; other values are ignored. Each report copies fields
    /// of the focused row into Session for the next page, then moves on either with
    /// RedirectOnCallback, used for drill-downs, or by setting cp_redirect and cp_redirect_url in
    /// JSProperties, which are sent to the grid's client side for client script to act on. A null
    /// value from GetRowValues makes ToString throw.
    /// </summary>
    protected void ASPxGridView1_CustomCallback(object sender, DevExpress.Web.ASPxGridViewCustomCallbackEventArgs e) {
        if (e.Parameters.Length > 0 && e.Parameters == "1") {
            if (Request.QueryString["id"] == "1") {
                // The branch name f1 and item name f2 become br_name_inp and item_name_inp, the
                // text filters of report 2.
                Session["br_name_inp"] =
               ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, new string[] { "f1" }).ToString();

                Session["item_name_inp"] =
               ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, new string[] { "f2" }).ToString();
                DevExpress.Web.ASPxWebControl.RedirectOnCallback("report_other_template.aspx?id=2");
            }
            else if (Request.QueryString["id"] == "2")
            {
                // tr_type is fixed at "1" because get_sql2 lists only tr_type 1 rows; the bill
                // page gets the bill id through bill_tr_id.
                Session["bill_tr_id"] =
                    ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, new string[] { "_id" }).ToString();
                Session["tr_type"] = "1";

                ASPxGridView1.JSProperties["cp_redirect"] = true;
                ASPxGridView1.JSProperties["cp_redirect_url"] = "add_bill.aspx?t=1";
            }

            else if (Request.QueryString["id"] == "3")
            {
    
                // Branch, item and customer names are stored for get_sql3_; the customer name and
                // report name are also appended to the URL, where report 8 reads them for its
                // caption.
                Session["br_name_inp"] =
               ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, new string[] { "f1" }).ToString();

                Session["item_name_inp"] =
               ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, new string[] { "f9" }).ToString();
                Session["cus_name_inp"] =
               ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, new string[] { "f2" }).ToString();
                DevExpress.Web.ASPxWebControl.RedirectOnCallback
                    ("report_other_template.aspx?id=8&cus=" + Session["cus_name_inp"].ToString()+
                    "&name="+Request.QueryString["name"]);
            }
            else if (Request.QueryString["id"] == "6") {


                // The item, customer and transaction type of the focused row become the three
                // filters of report 7.
                Session["item_id_inp"] =
                    ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, new string[] { "item_id" }).ToString();
                Session["cus_id_inp"] =
                    ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, new string[] { "cus_id" }).ToString();
                Session["tr_type_inp"] =
                    ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, new string[] { "tr_type" }).ToString();
                DevExpress.Web.ASPxWebControl.RedirectOnCallback("report_other_template.aspx?id=7");
            }
            else if (Request.QueryString["id"] == "7" || Request.QueryString["id"] == "8" || Request.QueryString["id"] == "9") {
                // Reports 7, 8 and 9 all expose the bill id as _id and the row's tr_type, so they
                // share one branch that opens add_bill with that type.
                Session["bill_tr_id"] =
                    ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, new string[] { "_id" }).ToString();
                Session["tr_type"] =
                    ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, new string[] { "tr_type" }).ToString();

                ASPxGridView1.JSProperties["cp_redirect"] = true;
                ASPxGridView1.JSProperties["cp_redirect_url"] = 
                    "add_bill.aspx?t=" + Session["tr_type"].ToString();
            }
            else if (Request.QueryString["id"] == "10") {
                // bill_id picks the target: above 0 opens the bill page for b_tr_type 1 or 2 or
                // the adj2 page for 11 or 21; -2 opens add_daily with p_id2; -1 opens add_open_tr;
                // -3 opens add_doc with the row's tr_type. bill_id must parse as an int.
                Session["bill_tr_id"] =
                    ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, new string[] { "bill_id" }).ToString();
                if (int.Parse(Session["bill_tr_id"].ToString()) > 0) {
                    Session["tr_type"] =
                        ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, new string[] { "b_tr_type" }).ToString();
                    ASPxGridView1.JSProperties["cp_redirect"] = true;
                    if (Session["tr_type"].ToString() == "1" || Session["tr_type"].ToString() == "2") {
                        ASPxGridView1.JSProperties["cp_redirect_url"] =
                        "add_bill.aspx?t=" + Session["tr_type"].ToString();
                    }
                    else if (Session["tr_type"].ToString() == "11" || Session["tr_type"].ToString() == "21") {
                        // The adj2 page gets the same id as bill_tr_id, under its own Session key.
                        Session["adj2_tr_id"] = Session["bill_tr_id"];
                        ASPxGridView1.JSProperties["cp_redirect_url"] =
                        "add_adj2.aspx?t=" + Session["tr_type"].ToString();
                    }
                }
                else {
                    if (int.Parse(Session["bill_tr_id"].ToString()) == -2) {
                        Session["daily_tr_id"] =
                        ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, new string[] { "p_id2" }).ToString();

                        ASPxGridView1.JSProperties["cp_redirect"] = true;
                        ASPxGridView1.JSProperties["cp_redirect_url"] = "add_daily.aspx";
                    }
                    else if (int.Parse(Session["bill_tr_id"].ToString()) == -1) {
                        // When the row's cus_name differs from its fund_name, b_id and cus_name
                        // are sent with cr_amount before db_amount; otherwise cus_id and
                        // other_account are sent and the two amounts swap places. tr_row holds the
                        // values as an object[] in the order of flds, so any reader of it depends
                        // on that order.
                        if (!ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, new string[] { "cus_name" }).ToString()
                           .Equals
                            (ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, new string[] { "fund_name" }).ToString())) {
                            Session["opening_tr_id"] =
                            ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, new string[] { "_id" }).ToString();
                            string[] flds = { "_id","b_id", "cus_name", "date_", "cr_amount", "db_amount", "org_remarks", "curr_name", "fund_name" };

                            Session["tr_row"] = ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, flds) as object[];

                            ASPxGridView1.JSProperties["cp_redirect"] = true;
                            ASPxGridView1.JSProperties["cp_redirect_url"] = "add_open_tr.aspx";
                        }
                        else {
                            Session["opening_tr_id"] =
                            ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, new string[] { "_id" }).ToString();
                            string[] flds = { "_id", "cus_id", "other_account", "date_", "db_amount", "cr_amount", "org_remarks", "curr_name", "fund_name" };

                            Session["tr_row"] = ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, flds) as object[];

                            ASPxGridView1.JSProperties["cp_redirect"] = true;

                            ASPxGridView1.JSProperties["cp_redirect_url"] = "add_open_tr.aspx";
                        }
                    }
                    else if (int.Parse(Session["bill_tr_id"].ToString()) == -3) {
                        // For bill_id -3, p_id2 becomes doc_tr_id and the row's tr_type selects
                        // the document page.
                        Session["doc_tr_id"] =
                         ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, new string[] { "p_id2" }).ToString();
                        Session["tr_type"] =
                        ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, new string[] { "tr_type" }).ToString();
                        ASPxGridView1.JSProperties["cp_redirect"] = true;
                        ASPxGridView1.JSProperties["cp_redirect_url"] =
                            "add_doc.aspx?t=" + Session["tr_type"].ToString();
                    }
                }
            }
            else if (Request.QueryString["id"] == "11") {
                // The entry id p_id becomes daily_tr_id for add_daily.
                Session["daily_tr_id"] =
                    ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, new string[] { "p_id" }).ToString();

                ASPxGridView1.JSProperties["cp_redirect"] = true;
                ASPxGridView1.JSProperties["cp_redirect_url"] = "add_daily.aspx";
            }
            else if (Request.QueryString["id"] == "12") {
                // Branch and item names plus br_id, id and f11 are read from the function's row
                // even though only some have columns. Because item_end_date_inp is set, report 13
                // filters by expiry date and shows a running balance.
                Session["br_name_inp"] =
               ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, new string[] { "_id" }).ToString();
                Session["item_name_inp"] =
               ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, new string[] { "f1" }).ToString();
                Session["br_id_inp"] =
              ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, new string[] { "br_id" }).ToString();
                Session["item_id_inp"] =
             ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, new string[] { "id" }).ToString();
                Session["item_end_date_inp"] =
             ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, new string[] { "f11" }).ToString();
                DevExpress.Web.ASPxWebControl.RedirectOnCallback("report_other_template.aspx?id=13");
            }
            else if (Request.QueryString["id"] == "13" || Request.QueryString["id"] == "15") {
                // Reports 13 and 15 leave the choice of page to get_tr_url, based on the focused
                // row.
                ASPxGridView1.JSProperties["cp_redirect"] = true;
                string str_url = get_tr_url(ASPxGridView1);

                ASPxGridView1.JSProperties["cp_redirect_url"] = str_url;
            }
            else if (Request.QueryString["id"] == "14") {
                // Stores the same keys as report 12, but item_end_date_inp is set to null, so
                // report 13 runs get_sql13 without the expiry filter and takes f6 from n_q.
                Session["item_id_inp"] =
                 ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, new string[] { "id" }).ToString();
                Session["br_id_inp"] =
               ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, new string[] { "br_id" }).ToString();
                Session["item_name_inp"] =
                   ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, new string[] { "f1" }).ToString();
                Session["br_name_inp"] =
               ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, new string[] { "_id" }).ToString();
                Session["item_end_date_inp"]=null;
                DevExpress.Web.ASPxWebControl.RedirectOnCallback("report_other_template.aspx?id=13");
            }
            else if (Request.QueryString["id"] == "16") {
                // The focused account's id and name go to the customer details page.
                Session["cus_details_id"] =
                 ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, new string[] { "id" }).ToString();
                Session["cus_details_name"] =
               ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, new string[] { "name" }).ToString();
                DevExpress.Web.ASPxWebControl.RedirectOnCallback("report_customer_details.aspx");

            }
        }
    }

    /// <summary>
    /// Maps the focused row's bill_id and tr_type to an editing page and stores the ids that page
    /// uses in Session: tr_type 1 or 2 opens add_bill with bill_tr_id, 3 add_move with move_tr_id,
    /// 4 add_adj with adj_tr_id, 11 or 21 add_adj2 with adj2_tr_id. A bill_id of 0 or less, or any
    /// other tr_type, returns an empty string and sets no Session key. Both fields must parse as
    /// ints.
    /// </summary>
    private string get_tr_urlxxx() {
        string url = "";

        int bill_tr = int.Parse(ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, new string[] { "bill_id" }).ToString());
        int bill_tr_type = int.Parse(ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, new string[] { "tr_type" }).ToString());
        if (bill_tr > 0) {
            if (bill_tr_type == 1 || bill_tr_type == 2) {
                Session["tr_type"] = bill_tr_type;
                Session["bill_tr_id"] = bill_tr;
                url = "add_bill.aspx?t=" + Session["tr_type"];
            }
            //1,2 اضافة شراء او مبيعات
        }
        if (bill_tr > 0 && bill_tr_type == 3) {
            Session["tr_type"] = bill_tr_type;
            Session["move_tr_id"] = bill_tr;
            url = "add_move.aspx?t=" + Session["tr_type"];
        }
        else if (bill_tr > 0 && bill_tr_type == 4) {
            Session["tr_type"] = bill_tr_type;
            Session["adj_tr_id"] = bill_tr;
            url = "add_adj.aspx?t=" + Session["tr_type"];
        }
        else if (bill_tr > 0) {
            if (bill_tr_type == 11 || bill_tr_type == 21) {
                Session["tr_type"] = bill_tr_type;
                Session["adj2_tr_id"] = bill_tr;
                url = "add_adj2.aspx?t=" + Session["tr_type"];
            }
        }
        return url;
    }

    /// <summary>
    /// Computes the Custom total summaries; the grid calls it at Start, once per row at Calculate,
    /// and at Finalize. Each report branch resets both accumulators at Start and writes TotalValue
    /// at Finalize; reports 4, 5, 6, 9, 13 and 15, the ones with Custom items, each have a branch
    /// here.
    /// </summary>
    protected void ASPxGridView1_CustomSummaryCalculate(object sender, DevExpress.Data.CustomSummaryEventArgs e) {

        if (Request.QueryString["id"] == "4") {
            if (e.SummaryProcess == DevExpress.Data.CustomSummaryProcess.Start) {
                totalSumCredit = 0;
                totalSumDebit = 0;
            }

            if (e.SummaryProcess == DevExpress.Data.CustomSummaryProcess.Calculate) {
                // Report 4 sums f2 and f3 separately and returns the f3 sum minus the f2 sum; one
                // row with f2 = 100 and another with f3 = 40 give -60.
                totalSumCredit += double.Parse(e.GetValue("f2").ToString());
                totalSumDebit += double.Parse(e.GetValue("f3").ToString());
            }

            if (e.SummaryProcess == DevExpress.Data.CustomSummaryProcess.Finalize) {

                e.TotalValue = totalSumDebit - totalSumCredit;
            }
        }
        else if (Request.QueryString["id"] == "5") {
            if (e.SummaryProcess == DevExpress.Data.CustomSummaryProcess.Start) {
                totalSumCredit = 0;
                totalSumDebit = 0;
            }

            if (e.SummaryProcess == DevExpress.Data.CustomSummaryProcess.Calculate) {
                // Report 5 adds f4 only from f5 = 1 rows, the per-account rows, so the f5 = 2
                // breakdown rows are not counted a second time.
                if (e.GetValue("f5").ToString() == "1")
                    totalSumCredit += double.Parse(e.GetValue("f4").ToString());
                
            }

            if (e.SummaryProcess == DevExpress.Data.CustomSummaryProcess.Finalize) {

                e.TotalValue = totalSumCredit;
            }
        }
        else if (Request.QueryString["id"] == "9") {
            if (e.SummaryProcess == DevExpress.Data.CustomSummaryProcess.Start) {
                totalSumCredit = 0;
                totalSumDebit = 0;
            }

            if (e.SummaryProcess == DevExpress.Data.CustomSummaryProcess.Calculate) {
                // Each report 9 bill adds (amount - tax_amount) times curr_price, with a zero
                // price read as 1, negated when is_back is not 0. amount 115, tax 15, curr_price 0
                // and is_back 0 add 100; the same bill with is_back 1 adds -100.
                totalSumCredit += (Convert.ToDouble(e.GetValue("amount") == null ? "0" : e.GetValue("amount")) - 
                    Convert.ToDouble(e.GetValue("tax_amount") == null ? "0" : e.GetValue("tax_amount")))

                    * Convert.ToDouble(e.GetValue("curr_price").ToString() == "0" ?"1": e.GetValue("curr_price"))
                    * Convert.ToDouble(e.GetValue("is_back").ToString() == "0" ?"1": "-1");
            }

            if (e.SummaryProcess == DevExpress.Data.CustomSummaryProcess.Finalize) {

                e.TotalValue = totalSumCredit;
            }
        }
        else if (Request.QueryString["id"] == "6") {
            if (e.SummaryProcess == DevExpress.Data.CustomSummaryProcess.Start) {
                totalSumCredit = 0;
                totalSumDebit = 0;
            }

            if (e.SummaryProcess == DevExpress.Data.CustomSummaryProcess.Calculate) {
                // Each report 6 row adds f5 times curr_price, zero read as 1, negated when is_back
                // is not 0; f5 100, curr_price 2 and is_back 1 add -200.
                totalSumCredit += Convert.ToDouble(e.GetValue("f5") == null ? "0" : e.GetValue("f5"))*
                    Convert.ToDouble(e.GetValue("curr_price").ToString() == "0" ? "1" : e.GetValue("curr_price")) 
                    * Convert.ToDouble(e.GetValue("is_back").ToString() == "0" ? "1" : "-1");
            }

            if (e.SummaryProcess == DevExpress.Data.CustomSummaryProcess.Finalize) {

                e.TotalValue = totalSumCredit;
            }
        }
        else if (Request.QueryString["id"] == "13" || Request.QueryString["id"] == "15") {
            if (e.SummaryProcess == DevExpress.Data.CustomSummaryProcess.Start) {
                totalSumCredit = 0;
                totalSumDebit = 0;
            }

            if (e.SummaryProcess == DevExpress.Data.CustomSummaryProcess.Calculate) {
                // Reports 13 and 15 return the incoming f4 sum minus the outgoing f5 sum; f4 of 12
                // and 3 with f5 of 5 give 10.
                totalSumCredit += double.Parse(e.GetValue("f5").ToString());
                totalSumDebit += double.Parse(e.GetValue("f4").ToString());
            }

            if (e.SummaryProcess == DevExpress.Data.CustomSummaryProcess.Finalize) {

                e.TotalValue = totalSumDebit - totalSumCredit;
            }
        }
    }
    /// <summary>
    /// Only total summaries get custom text: report 4 prefixes a net label, report 5 a
    /// currency-difference label, and every other report shows just the formatted number. Group
    /// summaries, used by report 10, keep the grid's own text with their {0:n} format.
    /// </summary>
    protected void ASPxGridView1_SummaryDisplayText(object sender, DevExpress.Web.ASPxGridViewSummaryDisplayTextEventArgs e)
    {
        if (e.IsTotalSummary)
        {
            if (Request.QueryString["id"] == "4")
                e.Text = "الصافي  : " + format_number(e.Value);
            else if (Request.QueryString["id"] == "5")
                e.Text = "فارق العملة  : " + format_number(e.Value);
            else
                e.Text = format_number(e.Value);


        }
    }
    /// <summary>
    /// Formats the numeric fields of each report through format_number; which fields are formatted
    /// depends on the report id, and fields not listed keep the grid's default text. A new numeric
    /// column gets this formatting only once its field name is added to its report's branch here.
    /// </summary>
    protected void ASPxGridView1_CustomColumnDisplayText(object sender, DevExpress.Web.ASPxGridViewColumnDisplayTextEventArgs e)
    {
        if (Request.QueryString["id"] == "1")
        {
            if (e.Column.FieldName == "f3" || e.Column.FieldName == "f4" ||
                e.Column.FieldName == "f5" || e.Column.FieldName == "f6" ||
                e.Column.FieldName == "f7")
                e.DisplayText = format_number(e.Value);


        }
        else if (Request.QueryString["id"] == "2")
        {
            if (e.Column.FieldName == "f3" || e.Column.FieldName == "f4" || e.Column.FieldName == "f5" || e.Column.FieldName == "f2")
                e.DisplayText = format_number(e.Value);


        }
        else if (Request.QueryString["id"] == "3")
        {
            if (e.Column.FieldName == "f3" || e.Column.FieldName == "f4" || e.Column.FieldName == "f5" || e.Column.FieldName == "f6")
                e.DisplayText = format_number(e.Value);


        }
        else if (Request.QueryString["id"] == "4")
        {
            if (e.Column.FieldName == "f2" || e.Column.FieldName == "f3")
                e.DisplayText = format_number(e.Value);


        }
        else if (Request.QueryString["id"] == "8")
        {
            if (e.Column.FieldName == "f2" || e.Column.FieldName == "f3" ||
                e.Column.FieldName == "f4" || e.Column.FieldName == "f5")
                e.DisplayText = format_number(e.Value);


        }
        else if (Request.QueryString["id"] == "5")
        {
            if (e.Column.FieldName == "f2" || e.Column.FieldName == "f3" || e.Column.FieldName == "f4")
                e.DisplayText = format_number(e.Value);


        }
        else if (Request.QueryString["id"] == "6")
        {
            if (e.Column.FieldName == "f4" || e.Column.FieldName == "f5")
                e.DisplayText = format_number(e.Value);


        }
        else if (Request.QueryString["id"] == "7")
        {
            if (e.Column.FieldName == "f5" || e.Column.FieldName == "f6")
                e.DisplayText = format_number(e.Value);
            
        }
        else if (Request.QueryString["id"] == "9")
        {
            // Report 9 formats amount and d_amount; tax_amount keeps the grid's default text.
            if (e.Column.FieldName == "amount" || e.Column.FieldName == "d_amount")
                e.DisplayText = format_number(e.Value);


        }
        else if (Request.QueryString["id"] == "10")
        {
            if (e.Column.FieldName == "amount")
                e.DisplayText = format_number(e.Value);


        }
        else if (Request.QueryString["id"] == "11")
        {
            if (e.Column.FieldName == "p_amount")
                e.DisplayText = format_number(e.Value);


        }
        else if (Request.QueryString["id"] == "13")
        {
            if (e.Column.FieldName == "f4" || e.Column.FieldName == "f5" ||
                e.Column.FieldName == "f6")
                e.DisplayText = format_number(e.Value);


        }
        else if (Request.QueryString["id"] == "12")
        {
            if (e.Column.FieldName == "f2" || e.Column.FieldName == "f4" ||
                e.Column.FieldName == "f5")
                e.DisplayText = format_number(e.Value);


        }
        else if (Request.QueryString["id"] == "14")
        {
            if (e.Column.FieldName == "f5" || e.Column.FieldName == "f6" || e.Column.FieldName == "f8")
                e.DisplayText = format_number(e.Value);


        }
        else if (Request.QueryString["id"] == "15")
        {
            if (e.Column.FieldName == "f4" || e.Column.FieldName == "f5" ||
                e.Column.FieldName == "f6")
                e.DisplayText = format_number(e.Value);
        }
        else if (Request.QueryString["id"] == "16")
        {
            // Report 16 formats all five balance fields, the four inside the bands and net_bal.
            if (e.Column.FieldName == "cr1" || e.Column.FieldName == "cr_" || e.Column.FieldName == "db1" || e.Column.FieldName == "db_" || e.Column.FieldName == "net_bal")
                e.DisplayText = format_number(e.Value);


        }


    }



    /// <summary>
    /// Load handler of the from-date editor that points f_date_ at the editor raising the event,
    /// besides the FindControl lookup in Page_Load.
    /// </summary>
    protected void f_date__Load(object sender, EventArgs e) {
        f_date_ = (sender as DevExpress.Web.ASPxDateEdit);
    }
    /// <summary>
    /// Load handler of the to-date editor that points t_date_ at the editor raising the event.
    /// </summary>
    protected void t_date_Load(object sender, EventArgs e) {
        t_date_ = (sender as DevExpress.Web.ASPxDateEdit);
    }
}
