/*
 * Manages the company's items in a main grid and each item's extra units in a second grid, writing
 * every change with SQL strings built here and run through DB.fun. Each request first loads the
 * company, user and branch ids from Session and checks permission 9; on first load it also sets
 * the grid's insert, edit and delete rights. Row events put the editor values into an ordered
 * object array, double single quotes, format the array into SQL and then cancel the grid's own
 * operation. The unit grid is filtered by an item id taken from the hidden field's cbVal entry or
 * from a callback parameter. Toolbar commands export the grid, redirect to an import page, or
 * build a barcode label for the focused item, either as an A4 PDF sheet or as a PNG file sent to a
 * configured printer.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Configuration;
using DevExpress.Web;
using DevExpress.Web.Data;
using System.Web.UI.HtmlControls;
using DB;

using System.Globalization;
using DevExpress.XtraPrinting;
using iTextSharp.text;
using System.Web.Configuration;
using iTextSharp.text.pdf;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;
using System.Net.NetworkInformation;
using System.Security.Cryptography;

public partial class userControls_items : mohaseb.ControlBase
{
    /// <summary>
    /// Replaced from Session by get_user_info, which Page_Load and both callback handlers call
    /// before any database work.
    /// </summary>
    string comp_id = "0";
    string user_id = "1";
    string br_id = "0";

    protected void Page_Load(object sender, EventArgs e)
    {
        get_user_info();
        VerifyPermission(9);

        // Runs on first load only; postbacks and callbacks keep the grid settings and the combo
        // selection they already have.
        if (!IsPostBack)
        {
            get_user_info();
            // cbVal holds the item id that filters the unit grid; "0" means no item is chosen yet.
            hf.Set("cbVal", "0");

            VerifyPermission(9);
            ASPxGridView1.SettingsDataSecurity.AllowInsert = pageAdd;
            ASPxGridView1.SettingsDataSecurity.AllowEdit = pageEdit;
            ASPxGridView1.SettingsDataSecurity.AllowDelete = pageDelete;


            // The combo is bound and set to its first entry before the grid binds, because row
            // inserts and deletes read ASPxComboBox1.Value as the company id.
            ASPxComboBox1.DataBind();
            ASPxComboBox1.SelectedIndex = 0;

            ASPxGridView1.DataBind();
            this.Page.Title = "الأصناف";

        }

    }

    protected void Page_Init(object sender, EventArgs e)
    {
        GridViewFeaturesHelper.SetupGlobalGridViewBehavior(ASPxGridView1, "", false);
    }

    /// <summary>
    /// reset_sessions_info runs before the three reads; if any of the Session keys is missing,
    /// ToString throws.
    /// </summary>
    void get_user_info()
    {
        reset_sessions_info();
        comp_id = Session["comp_id"].ToString();
        user_id = Session["user_id"].ToString();
        br_id = Session["br_id"].ToString();

    }

    /// <summary>
    /// Changes the array in place and also returns it, so callers that ignore the return value
    /// still get escaped values. Only string elements change, e.g. it's becomes it''s; numbers,
    /// dates and nulls pass through unchanged.
    /// </summary>
    static object[] escape_values(object[] values)
    {
        for (int i = 0; i < values.Length; i++)
        {
            if (values[i] is string)
            {
                values[i] = ((string)values[i]).Replace("'", "''");
            }
        }
        return values;
    }

    protected void ASPxGridView1_CellEditorInitialize(object sender, ASPxGridViewEditorEventArgs e)
    {
        if (e.Column.FieldName.Equals("name"))
        {
            e.Editor.Focus();

        }
    }
    /// <summary>
    /// A new item starts with unit 0, today's date with no time part, and active set to 1.
    /// </summary>
    protected void ASPxGridView1_InitNewRow(object sender, ASPxDataInitNewRowEventArgs e)
    {
        e.NewValues["unit_id"] = 0;
        e.NewValues["o_date"] = DateTime.Now.Date;
        e.NewValues["is_active"] = 1;
    }
    /// <summary>
    /// Kept in ViewState so the value survives postbacks; 650 is returned until it is first set.
    /// StartTop below works the same way with a default of 270.
    /// </summary>
    private int StartLeft
    {
        get
        {
            if (this.ViewState["StartLeft"] == null)
            {
                return 650;
            }
            else
            {
                return (Int32)this.ViewState["StartLeft"];
            }
        }
        set
        {
            this.ViewState["StartLeft"] = value;
        }
    }

    private int StartTop
    {
        get
        {
            if (this.ViewState["StartTop"] == null)
            {
                return 270;
            }
            else
            {
                return (Int32)this.ViewState["StartTop"];
            }
        }
        set
        {
            this.ViewState["StartTop"] = value;
        }
    }
    /// <summary>
    /// Sends the error count to client script in cpError; it is set to null when there are no
    /// errors, so the value exists only on a callback that failed validation.
    /// </summary>
    protected void ASPxGridView1_RowValidating(object sender, DevExpress.Web.Data.ASPxDataValidationEventArgs e)
    {
        if (e.Errors.Count > 0)
        {
            ASPxGridView1.JSProperties["cpError"] = e.Errors.Count.ToString();
        }
        else
        {
            ASPxGridView1.JSProperties["cpError"] = null;
        }
    }

    /// <summary>
    /// Keeps the first message for a column; later messages for the same column are ignored.
    /// </summary>
    void AddError(Dictionary<GridViewColumn, string> errors, GridViewColumn column, string errorText)
    {
        if (errors.ContainsKey(column)) return;
        errors[column] = errorText;
    }

    protected void ASPxButton1_Click(object sender, EventArgs e)
    {
        popup_add.ShowOnPageLoad = true;
    }
    protected void ASPxButton1_Click1(object sender, EventArgs e)
    {
        popup_add.ShowOnPageLoad = true;
    }
    /// <summary>
    /// Parameter "1" adds an item type for the selected company, "2" adds a unit, and "-1" rebinds
    /// the unit grid; an empty parameter does nothing. Each popup closes only when its insert
    /// affected a row, so a failed insert leaves it open.
    /// </summary>
    protected void ASPxCallbackPanel1_Callback(object sender, CallbackEventArgsBase e)
    {
        get_user_info();

        if (e.Parameter.Length > 0)
        {
            if (e.Parameter.Equals("1"))
            {
                DB.fun p = define_db();
                string q = string.Format("insert into item_type (name,comp_id) values('{0}','{1}')", item_type_add.Text.Replace("'", "''"), ASPxComboBox1.Value.ToString().Replace("'", "''"));
                int qr = p.excute_query_update_del(q);
                if (qr > 0)
                {
                    popup_add.ShowOnPageLoad = false;
                }
            }
            else
            {
                if (e.Parameter.Equals("2"))
                {
                    DB.fun p = define_db();
                    // Placeholder {0} appears twice, so the new unit gets the same text as both
                    // name and code.
                    string q = string.Format("insert into units (name,code) values('{0}','{0}')", unit_add.Text.Replace("'", "''"));
                    int qr = p.excute_query_update_del(q);
                    if (qr > 0)
                    {
                        ASPxPopupControl2.ShowOnPageLoad = false;
                    }
                }
                else
                {
                    if (e.Parameter.Equals("-1"))
                    {
                        ASPxGridView4.DataBind();
                    }

                }
            }
        }
    }

    protected void Grid_ToolbarItemClick(object source, DevExpress.Web.ASPxGridToolbarItemClickEventArgs e)
    {
        string title = "بيانات الأصناف";

        // Item names are lowercased first, so the case labels must match the toolbar item names in
        // lowercase.
        switch (e.Item.Name.ToLower())
        {
            case "xporttopdf":
                {
                    fun f = new fun();
                    f.export_pdf(this, ASPxGridView1, title);
                    break;
                }
            case "exporttoxls":
                {
                    fun f = new fun();
                    f.export_xls(ASPxGridView1, title);

                    break;
                }
            case "exporttoxlsx":
                {
                    fun f = new fun();
                    f.export_xlsx(ASPxGridView1, title);

                    break;
                }
            case "import":

                Response.Redirect("excel_import.aspx");

                break;
            case "barcode_a4":
                // The label counts come from appSettings; a missing key makes float.Parse throw,
                // and parsing follows the server's current culture.
                float cnt_per_row_a4 = float.Parse(ConfigurationManager.AppSettings["a4_each_row"]);
                float cnt_all_a4 = float.Parse(ConfigurationManager.AppSettings["a4_cells_cnt"]);
                print_barcode_a4(cnt_per_row_a4, cnt_all_a4);
                break;
            case "barcode_thr":
                float cnt_per_row_thr = float.Parse(ConfigurationManager.AppSettings["thr_each_row"]);
                float cnt_all_thr = float.Parse(ConfigurationManager.AppSettings["thr_cells_cnt"]);
                print_barcode_bitmap(cnt_per_row_thr, cnt_all_thr);
                break;

        }
    }

    /// <summary>
    /// Loads the focused item, gives it a barcode if it has none, builds one table cell with the
    /// barcode image and its text, repeats that cell cnt_all times in a four-column right-to-left
    /// table and streams the result as a PDF. cnt_per_row sets only the image size, not the column
    /// count.
    /// </summary>
    void print_barcode_a4(float cnt_per_row, float cnt_all)
    {
        using (System.IO.MemoryStream memoryStream = new MemoryStream())
        {

            string c = ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, new string[] { "id" }).ToString();
            // An empty id ends the request without any output.
            if (c == null || c.Length == 0) return;

            DB.fun d = define_db();
            // Besides the item columns, the query returns the unit name, the currency code and
            // barcode2, a 14-digit string of year, month, day, hour, minute and second from the
            // database clock.
            DataTable s = d.Get_Data("select a.*,(select name from units b where b.id=a.unit_id ) unit_name,(select code_name from currency b where b.id=a.curr_id ) curr_code,to_char(now(),'yyyymmddhh24miss') barcode2  from items a where a.id=" + c);
            if (s == null || s.Rows.Count == 0) return;

            // An item without a barcode gets the timestamp, both in this row and saved to items,
            // so later prints reuse the same code.
            if (s.Rows[0]["barcode"].ToString().Length == 0)
            {
                s.Rows[0]["barcode"] = s.Rows[0]["barcode2"];
                d.excute_query_update_del(string.Format("update items set barcode='{0}' where id={1}", s.Rows[0]["barcode2"], s.Rows[0]["id"]));
            }


            // The price is taken for the item's own unit name and appears in the label text after
            // the currency code.
            double price = d.get_item_price(c, "0", 1, false, "0", 1, s.Rows[0]["unit_name"].ToString());

            float top = float.Parse(ConfigurationManager.AppSettings["a4_margin_top"]);
            float bottom = float.Parse(ConfigurationManager.AppSettings["a4_margin_bottom"]);
            float left = float.Parse(ConfigurationManager.AppSettings["a4_margin_left"]);
            float right = float.Parse(ConfigurationManager.AppSettings["a4_margin_right"]);

            // iTextSharp takes the margins in the order left, right, top, bottom, which matches
            // the order of the settings read above.
            iTextSharp.text.Document doc = new iTextSharp.text.Document(PageSize.A4, left, right, top, bottom);
            iTextSharp.text.pdf.PdfWriter writer = iTextSharp.text.pdf.PdfWriter.GetInstance(doc, memoryStream);
            doc.Open();

            // Create PdfContentByte object
            iTextSharp.text.pdf.PdfContentByte cb = writer.DirectContent;


            // Select font for code text
            iTextSharp.text.pdf.BaseFont bf = iTextSharp.text.pdf.BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false);
            cb.SetFontAndSize(bf, (float)1.3);

            // Create barcode
            iTextSharp.text.pdf.Barcode128 barcode128 = new iTextSharp.text.pdf.Barcode128();
            barcode128.TextAlignment = iTextSharp.text.Element.ALIGN_CENTER;

            barcode128.Code = s.Rows[0]["barcode"].ToString();
            barcode128.StartStopText = false;
            barcode128.CodeType = iTextSharp.text.pdf.Barcode.CODE128;
            barcode128.Extended = true;
            // With Font set to null, iTextSharp draws bars only; the readable text comes from the
            // paragraph added to the cell below.
            barcode128.Font = null;

            float cell_padding = float.Parse(ConfigurationManager.AppSettings["a4_cell_padding"]);

            iTextSharp.text.Image img = barcode128.CreateImageWithBarcode(cb, iTextSharp.text.BaseColor.Black, iTextSharp.text.BaseColor.Black);
            // Width is a page column minus padding; height is half a row minus twice the padding,
            // which leaves the other half for text. With A4 at 595 by 842 points, 4 per row, 40
            // cells and padding 2: 595/4-2 = 146.75 wide, rows = 10, 842/20-4 = 38.1 high.
            img.ScaleToFit(PageSize.A4.Width / cnt_per_row - cell_padding, PageSize.A4.Height / (2 * (cnt_all / cnt_per_row)) - cell_padding * 2);

            string barcodetext =
                s.Rows[0]["barcode"].ToString() + "\n" +
                s.Rows[0]["name"].ToString() + "\n" + price.ToString() + " " + s.Rows[0]["curr_code"].ToString();
            string filename = s.Rows[0]["name"].ToString();

            string fontpath = Server.MapPath("~/Content/times.ttf");
            // An embedded TrueType font with Identity-H encoding can render Unicode item names,
            // which plain Helvetica with CP1252 cannot.
            BaseFont bfont = BaseFont.CreateFont(fontpath, BaseFont.IDENTITY_H, BaseFont.EMBEDDED);
            var font = new Font(bfont, float.Parse(ConfigurationManager.AppSettings["a4_font_size"]), iTextSharp.text.Font.NORMAL, BaseColor.Black);

            iTextSharp.text.pdf.PdfPTable ptable = new iTextSharp.text.pdf.PdfPTable(4);
            // Right-to-left run direction is what makes iTextSharp shape and order Arabic text
            // inside the table cells.
            ptable.RunDirection = PdfWriter.RUN_DIRECTION_RTL;
            ptable.WidthPercentage = 100;

            iTextSharp.text.pdf.PdfPCell cellText = new iTextSharp.text.pdf.PdfPCell();
            cellText.Padding = cell_padding;

            img.Alignment = iTextSharp.text.Element.ALIGN_CENTER;
            cellText.AddElement(img);

            iTextSharp.text.Phrase textPhrase = new Phrase(barcodetext, font);

            Paragraph paragh = new Paragraph(textPhrase);
            paragh.Alignment = Element.ALIGN_CENTER;
            cellText.AddElement(paragh);

            // The same cell object is added once per label; with cnt_all 40 the loop adds 40
            // cells.
            for (int i = 0; i < cnt_all; i++)
            {
                ptable.AddCell(cellText);
            }
            doc.Add(ptable);
            doc.Close();
            writer.Close();

            // The document and writer must be closed before ToArray, so that the complete PDF is
            // in the stream.
            byte[] pdf = memoryStream.ToArray();
            Response.ContentType = "application/pdf";
            Response.AddHeader("content-disposition", "filename=" + filename + ".pdf");
            Response.OutputStream.Write(pdf, 0, pdf.Length);
            // Response.End stops the rest of the page pipeline, so only the PDF bytes reach the
            // browser.
            Response.End();


        }


    }

    /// <summary>
    /// Builds a label bitmap for the focused item, saves it as a PNG file named after the item id,
    /// and passes it to the printer named in system settings. Session["barcode"] is cleared first,
    /// so an early return leaves it null.
    /// </summary>
    void print_barcode_bitmap(float cnt_per_row, float cnt_all)
    {
        DB.fun d = define_db();

        Session["barcode"] = null;

        using (System.IO.MemoryStream memoryStream = new MemoryStream())
        {

            string c = ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, new string[] { "id" }).ToString();
            if (c == null || c.Length == 0) return;


            DataTable s = d.Get_Data("select a.*,(select name from units b where b.id=a.unit_id ) unit_name,(select code_name from currency b where b.id=a.curr_id ) curr_code,to_char(now(),'yyyymmddhh24miss') barcode2  from items a where a.id=" + c);
            if (s == null || s.Rows.Count == 0) return;

            if (s.Rows[0]["barcode"].ToString().Length == 0)
            {
                s.Rows[0]["barcode"] = s.Rows[0]["barcode2"];
                d.excute_query_update_del(string.Format("update items set barcode='{0}' where id={1}", s.Rows[0]["barcode2"], s.Rows[0]["id"]));
            }


            double price = d.get_item_price(c, "0", 1, false, "0", 1, s.Rows[0]["unit_name"].ToString());
            string barcodetext =
                s.Rows[0]["barcode"].ToString() + "\n" +
                s.Rows[0]["name"].ToString() + "\n" + price.ToString() + " " + s.Rows[0]["curr_code"].ToString();


            // Create barcode
            iTextSharp.text.pdf.Barcode128 barcode128 = new iTextSharp.text.pdf.Barcode128();
            barcode128.CodeType = iTextSharp.text.pdf.Barcode.CODE128;
            barcode128.ChecksumText = true;
            barcode128.GenerateChecksum = true;
            barcode128.StartStopText = false;
            barcode128.Code = s.Rows[0]["barcode"].ToString();


            float cell_w = float.Parse(ConfigurationManager.AppSettings["thr_cell_w"]);
            float cell_h = float.Parse(ConfigurationManager.AppSettings["thr_cell_h"]);

            // Each configured size is divided by 2.539993 and multiplied by 10, and the result is
            // later cast to int pixels: 50 gives about 196.85, so a width of 196.
            cell_w = (cell_w / 2.539993f) * 10;
            cell_h = (cell_h / 2.539993f) * 10;

            // Writes the computed width and height to the application log for checking label
            // sizes.
            d.insert_log("w:h=" + cell_w.ToString() + ":" + cell_h.ToString());

            System.Drawing.Bitmap w = new System.Drawing.Bitmap((int)cell_w, (int)cell_h);
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(w);
            g.Clear(System.Drawing.Color.White);
            // The barcode image is encoded to PNG and decoded again into a System.Drawing bitmap,
            // so that GDI+ can draw it onto the label.
            System.Drawing.Bitmap img2 = new System.Drawing.Bitmap(new MemoryStream(barcode128.CreateDrawingImage(System.Drawing.Color.Black, System.Drawing.Color.White).Encode(SkiaSharp.SKEncodedImageFormat.Png, 100).ToArray()));
            iTextSharp.text.Image img = iTextSharp.text.Image.GetInstance(barcode128.CreateDrawingImage(System.Drawing.Color.Black, System.Drawing.Color.White), SkiaSharp.SKEncodedImageFormat.Png, 100);

            // The bars are stretched over the top 40% of the label and the text is centered in the
            // lower 60%. For a height of 118.11: the bars take 47 px, and the text area starts at
            // y 47 with a height of 70.
            g.DrawImage(img2, 0, 0, cell_w, (int)(cell_h * 0.4f));
            System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, (int)(cell_h * 0.4f), (int)cell_w, (int)(cell_h * 0.6f));
            System.Drawing.StringFormat stringFormat = new System.Drawing.StringFormat();
            stringFormat.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat.Alignment = System.Drawing.StringAlignment.Center;
            g.DrawString(barcodetext, new System.Drawing.Font("Arial", 8, System.Drawing.FontStyle.Regular), System.Drawing.SystemBrushes.WindowText, rect, stringFormat);

            // The file name depends only on the item id, so printing the same item again
            // overwrites its earlier label.
            w.Save(MapPath("~/UploadFiles/" + s.Rows[0]["id"].ToString() + "_item.png"));

            Session["barcode"] = MapPath("~/UploadFiles/" + s.Rows[0]["id"].ToString() + "_item.png");

            // An empty value for setting 9 skips printing and leaves the file path in
            // Session["barcode"].
            string printer = get_sys_conf("9");
            if (printer.Length > 0)
            {
                // When setting 18 is "0", the path is replaced by "0", so Print_barcode receives
                // "0" instead of the file path.
                if (get_sys_conf("18") == "0" || Session["barcode"] == null)
                {
                    Session["barcode"] = "0";
                }

                Printer.ReceiptPrint p = new Printer.ReceiptPrint();
                p.Print_barcode(printer, Session["barcode"].ToString(), MapPath("~/UploadFiles/"));
            }



        }


    }

    /// <summary>
    /// "-1" closes any open edit in the unit grid and resets its item filter to cbVal without
    /// rebinding it. Any other non-empty parameter is taken as the item id, and the grid is rebound
    /// with it.
    /// </summary>
    protected void callbackPanel_Callback(object sender, CallbackEventArgsBase e)
    {
        get_user_info();

        if (e.Parameter.Length > 0)
        {
            DB.fun d = define_db();

            if (e.Parameter.Equals("-1"))
            {
                ASPxGridView4.CancelEdit();
                SqlDataSource_unit_item.SelectParameters["item_id"].DefaultValue = hf.Get("cbVal").ToString();
            }
            else
            {
                SqlDataSource_unit_item.SelectParameters["item_id"].DefaultValue = e.Parameter;
                ASPxGridView4.DataBind();
            }
        }
    }

    /// <summary>
    /// Pre-fills the new unit row with the name of the item focused in the main grid.
    /// </summary>
    protected void ASPxGridView4_InitNewRow(object sender, DevExpress.Web.Data.ASPxDataInitNewRowEventArgs e)
    {
        object[] values = ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, new string[] { "name", "unit_id" }) as object[];
        if (values.Length > 0)
        {
            e.NewValues["item_name"] = values[0];

        }
    }


    protected void ASPxGridView4_CellEditorInitialize(object sender, ASPxGridViewEditorEventArgs e)
    {
        if (e.Column.FieldName == "unit_name")
        {
            e.Editor.Focus();

        }
    }
    /// <summary>
    /// The item id comes from cbVal, not from the edited row. A negative factor is stored as its
    /// absolute value, and an empty barcode is stored as NULL. Once a row is inserted, the grid's
    /// own insert is cancelled; cpUpdate tells client script to refresh.
    /// </summary>
    protected void ASPxGridView4_RowInserting(object sender, DevExpress.Web.Data.ASPxDataInsertingEventArgs e)
    {
        object[] nv = new object[] { hf.Get("cbVal"), e.NewValues["unit_id"], e.NewValues["u_val"], e.NewValues["barcode"] };
        escape_values(nv);

        DB.fun d = define_db();

        // Example: u_val -12 and barcode '' give abs(-12) = 12 and a NULL barcode.
        string q = string.Format("insert into unit_item(item_id,unit_id,u_val,barcode) values('{0}',{1},abs({2}),(case when '{3}'='' then null else '{3}' end))", nv);
        int qr = d.excute_query_update_del(q);

        ASPxGridView4.JSProperties["cpUpdate"] = true;
        if (qr > 0)
        {
            e.Cancel = true;

        }
        else
        {
            // When no row was inserted, Cancel stays false and the grid goes on with the insert
            // defined in its data source.
            e.Cancel = false;
        }
    }
    protected void ASPxGridView4_RowUpdating(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e)
    {
        // The array order sets the placeholders: {3} is the row id and {4} is the barcode.
        object[] nv = new object[] { e.Keys["item_id"], e.NewValues["unit_id"], e.NewValues["u_val"], e.Keys["id"], e.NewValues["barcode"] };
        escape_values(nv);

        DB.fun d = define_db();

        string q = string.Format("update unit_item set item_id={0},unit_id={1},u_val=abs({2}),barcode=(case when '{4}'='' then null else '{4}' end) where id={3} ", nv);
        int qr = d.excute_query_update_del(q);
        ASPxGridView4.JSProperties["cpUpdate"] = true;

        if (qr > 0)
        {

            e.Cancel = true;
           

        }
        else
        {
            e.Cancel = false;
        }
    }

    /// <summary>
    /// The delete statement runs and the grid's own delete is cancelled whatever the affected count
    /// is.
    /// </summary>
    protected void ASPxGridView4_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {
        object[] nv = new object[] { e.Keys["id"] };

        DB.fun d = define_db();

        string q = string.Format("delete from unit_item  where id={0} ", nv);
        d.excute_query_update_del(q);

        ASPxGridView4.JSProperties["cpUpdate"] = true;
        e.Cancel = true;
    }

    protected void ASPxGridView1_RowInserting(object sender, DevExpress.Web.Data.ASPxDataInsertingEventArgs e)
    {
        // Missing opening quantity or cost becomes 0 before the values go into the array, so the
        // SQL never gets an empty number.
        if (e.NewValues["o_qty"] == null) { e.NewValues["o_qty"] = 0; }
        if (e.NewValues["o_cost"] == null) { e.NewValues["o_cost"] = 0; }

        // Index map used by the SQL: 0 name to 9 barcode as listed, 10 company id from the combo,
        // 11 extra unit id, 12 extra unit factor.
        object[] nv = new object[] { e.NewValues["name"], e.NewValues["item_type_id"],
            e.NewValues["is_active"], e.NewValues["o_qty"], e.NewValues["o_cost"], e.NewValues["o_date"],
            e.NewValues["e_date"],e.NewValues["remarks"],e.NewValues["unit_id"],e.NewValues["barcode"],
            ASPxComboBox1.Value,e.NewValues["unit_item_id"],e.NewValues["unit_item_val"]};

        if (nv[5] != null)
        {
            // Dates are rewritten as four-digit year, month and day joined by hyphens, a format
            // that does not depend on the server culture.
            nv[5] = Convert.ToDateTime(nv[5], CultureInfo.InvariantCulture).ToString("yyyy-MM-dd");
        }
        if (nv[6] != null)
        {
            nv[6] = Convert.ToDateTime(nv[6], CultureInfo.InvariantCulture).ToString("yyyy-MM-dd");
        }
        escape_values(nv);


        // The e_date column and its value are added only when an end date was given. The branch is
        // the company's lowest branch id that is zero or more.
        string q = string.Format(@"INSERT INTO items(name, item_type_id, is_active, o_qty, o_cost, o_date" + (nv[6] != null ? ",e_date" : "") + @",  remarks, unit_id, barcode,comp_id,o_br_id) 
        VALUES ('{0}','{1}','{2}','{3}','{4}','{5}'" + (nv[6] != null ? ",'{6}'" : "") + @",'{7}','{8}',(case when '{9}'='' then null else '{9}' end),'{10}',(select id from branches where comp_id='{10}' and id>=0 order by id limit 1))"
            , nv);
        DB.fun d = define_db();
        int qr = d.excute_query_update_del(q);



        if (qr > 0)
        {
            // An extra unit row is added only when a second unit and a non-zero factor are given
            // and that unit differs from the base unit.
            if (e.NewValues["unit_item_id"] != null && e.NewValues["unit_item_val"] != null && e.NewValues["unit_item_val"].ToString()!="0" && !object.Equals(e.NewValues["unit_item_id"], e.NewValues["unit_id"]))
            {

                // The new item is found again by name and company, so that pair must match exactly
                // one item for the subquery to work.
                q = string.Format(@"insert into unit_item(item_id,unit_id,u_val)
values((select id from items where name='{0}' and comp_id='{10}'),'{11}',abs({12}::numeric))", nv);


                d.excute_query_update_del(q);
            }

          

            // Once the item was saved here, the grid's insert is cancelled and its edit form is
            // closed.
            e.Cancel = true;
            ASPxGridView1.CancelEdit();
        }
    }
    /// <summary>
    /// Works like the insert, and adds the row id at index 13 and the extra unit row key at index
    /// 14.
    /// </summary>
    protected void ASPxGridView1_RowUpdating(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e)
    {
        if (e.NewValues["o_qty"] == null) { e.NewValues["o_qty"] = 0; }
        if (e.NewValues["o_cost"] == null) { e.NewValues["o_cost"] = 0; }

        object[] nv = new object[] { e.NewValues["name"], e.NewValues["item_type_id"],
            e.NewValues["is_active"], e.NewValues["o_qty"], e.NewValues["o_cost"], e.NewValues["o_date"],
            e.NewValues["e_date"],e.NewValues["remarks"],e.NewValues["unit_id"],e.NewValues["barcode"],
            ASPxComboBox1.Value,e.NewValues["unit_item_id"],e.NewValues["unit_item_val"],e.Keys["id"] ,e.Keys["unit_item_id_no"]};

        if (nv[5] != null)
        {
            nv[5] = Convert.ToDateTime(nv[5], CultureInfo.InvariantCulture).ToString("yyyy-MM-dd");
        }
        if (nv[6] != null)
        {
            nv[6] = Convert.ToDateTime(nv[6], CultureInfo.InvariantCulture).ToString("yyyy-MM-dd");
        }
        escape_values(nv);


        DB.fun d = define_db();

        string q = string.Format(
            @"update items set name ='{0}', item_type_id ='{1}', is_active ='{2}'
       , o_qty ='{3}', o_cost ='{4}', o_date ='{5}' " + (nv[6] != null ? ",e_date ='{6}'" : "") + @" , remarks ='{7}', unit_id ='{8}', barcode =(case when '{9}'='' then null else '{9}' end) where id ='{13}' ", nv);
        int qr = d.excute_query_update_del(q);

        if (qr > 0)
        {


            // Copies the item barcode to the unit_item row for the item's base unit. Unlike the
            // items update, an empty barcode is stored here as an empty string.
            q = string.Format("update unit_item set barcode='{9}' where item_id='{13}' and unit_id='{8}'",nv);

            d.excute_query_update_del(q);


            // The extra unit row is updated only when it already exists; no row is inserted here
            // when unit_item_id_no is absent.
            if (e.NewValues["unit_item_id"] != null && e.NewValues["unit_item_val"] != null && e.NewValues["unit_item_val"].ToString() != "0" && e.Keys["unit_item_id_no"] != null && !object.Equals(e.NewValues["unit_item_id"], e.NewValues["unit_id"]))
            {

                q = string.Format(@"update unit_item set unit_id='{11}',u_val=abs({12}::numeric) 
where id='{14}'", nv);


                d.excute_query_update_del(q);
            }
            

            e.Cancel = true;
            ASPxGridView1.CancelEdit();
        }
    }

    /// <summary>
    /// Quantity, cost and unit factor are shown through format_number instead of the grid's default
    /// formatting.
    /// </summary>
    protected void ASPxGridView1_CustomColumnDisplayText(object sender, ASPxGridViewColumnDisplayTextEventArgs e)
    {
        if (e.Column.FieldName == "o_qty" || e.Column.FieldName == "o_cost" || e.Column.FieldName == "unit_item_val")
        {
            e.DisplayText = format_number(e.Value);
        }
    }

    /// <summary>
    /// Runs all four statements in one transaction. Each statement skips the item if
    /// bill_transactions references it, so such an item keeps its prices, units and row. The count
    /// afterward finds such a kept item and sets cpError for client script.
    /// </summary>
    protected void ASPxGridView1_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {
        object[] nv = new object[] { e.Keys["id"], ASPxComboBox1.Value };

        DB.fun d = define_db();
        string q1 = string.Format("delete from item_price where item_id={0} and not exists(select * from bill_transactions where bill_transactions.item_id={0}) ", nv);
        string q2 = string.Format("update items set unit_id=null where id={0} and not exists(select * from bill_transactions where bill_transactions.item_id=items.id) ", nv);
        string q3 = string.Format("delete from unit_item  where item_id={0} and not exists(select * from bill_transactions where bill_transactions.item_id={0}) ", nv);
        string q4 = string.Format("delete from items  where id={0} and comp_id={1}  and not exists(select * from bill_transactions where bill_transactions.item_id=items.id) ",  nv);
        

        // Prices and units are removed and the unit link is cleared before the items row is
        // deleted.
        d.ExecuteTransaction(new string[] { q1 ,q2, q3, q4});

        // excute_query returns text, which is parsed as the count; anything above 0 means the item
        // was not deleted.
        int check = int.Parse(d.excute_query(string.Format("select count(*) from items where id={0} and comp_id={1}", nv)));
        if (check > 0)
        {
            ASPxGridView1.JSProperties["cpError"] = true;
        }

        // The grid's own delete is always cancelled, since the SQL above has already done the
        // work.
        e.Cancel = true;
    }
}
