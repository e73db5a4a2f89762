/*
 * Builds right-to-left A4 PDF reports with iTextSharp from database rows and writes them straight
 * into the current HTTP response. The Generate methods open a Document over a MemoryStream and add
 * the company banner from print_header. They then add report-specific header and detail tables,
 * and query results pass from the header methods to the detail methods through out DataTables.
 * Footer text and a rule are drawn with the writer's direct content, then the document is closed
 * and DownloadPDF sends the bytes and ends the response. The integer offer_flag and the optional
 * ext_params dictionary steer print_bill_header and print_bill_details together: the same flag
 * picks the query, the column count, the captions and the totals rows, so both methods must keep
 * their branches in step. Caller strings are put into SQL text through sql_num, sql_name or
 * sql_text, and numbers are printed through num_format, num_format2 and TrimEnd, whose decimal
 * count comes from the round app setting.
 */
using QRCoder;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Odbc;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Web;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.WebControls;
using Image = iTextSharp.text.Image;
using Font = iTextSharp.text.Font;
using Rectangle = iTextSharp.text.Rectangle;

using iTextSharp.text.pdf;
using iTextSharp.text.pdf.draw;
using iTextSharp.text.html;

using System.Text.RegularExpressions;
using static MohasebWA.wsrv.Print_pdf;
using iTextSharp.text;

namespace MohasebWA.wsrv
{
    /// <summary>
    /// Summary description for Print_pdf
    /// </summary>
    public class Print_pdf : System.Web.Services.WebService
    {
        /// <summary>
        /// Web-callable formatter used for most numeric PDF cells. Text that parses as a double
        /// under the current culture is printed with the N specifier and the round setting's
        /// decimal count, then passed through TrimEnd. With round 2 in a culture using ',' groups
        /// and '.' decimals, "1234.5" gives "1,234.50" and then "1,234.5", while "1234" gives
        /// "1,234.00" and then "1,234 " with one trailing space.
        /// </summary>
        [WebMethod]
        public string num_format(string num)
        {
            double d;   // the text of a number: rounded and grouped as configured, a negative one with its minus sign
            // Text that does not parse, such as the empty string a DBNull field turns into, falls
            // through to format_number, which returns it unchanged, so an empty value prints as an
            // empty cell.
            return double.TryParse(num, out d) ? TrimEnd(string.Format("{0:N" + get_web_conf("round") + "}", d)) : format_number(num);
        }
        /// <summary>
        /// Formats Value with the currency specifier and the configured decimal count, then removes
        /// the current culture's currency symbol so only the digits stay. A string argument is not
        /// IFormattable, so the specifier is ignored and the text comes back as given, minus any
        /// currency symbol in it; this is the path num_format sends unparsed text down.
        /// </summary>
        public string format_number(Object Value)
        {
            int round = get_web_conf("round");
            string result = "";
            result = String.Format("{0:c" + round + "}", Value).Replace(System.Globalization.NumberFormatInfo.CurrentInfo.CurrencySymbol, "");

            return TrimEnd(result);
        }
        /// <summary>
        /// Reads an integer app setting. A missing key gives Convert.ToInt32(null), which is 0, so
        /// an absent round setting means no decimals, while a non-numeric value throws
        /// FormatException.
        /// </summary>
        public int get_web_conf(string param_name)
        {
            int result = Convert.ToInt32(ConfigurationManager.AppSettings[param_name]);
            return result;
        }
        /// <summary>
        /// Strips trailing fractional zeros from formatted number text, then the dot if nothing is
        /// left after it. It acts only when a '.' appears after the first character, so text
        /// without a dot, such as a round-0 "1,200", is returned untouched.
        /// </summary>
        public string TrimEnd(string inp_)
        {
            string result = inp_;

            if (result.IndexOf(".") > 0)
            {

                // The lazy 0+? anchored at $ still takes the whole trailing run, because matching
                // starts at the leftmost zero whose remaining characters are all zeros: "12.500"
                // becomes "12.5 " and "12.00" becomes "12. ". The zeros are replaced by a space,
                // not removed.
                result = System.Text.RegularExpressions.Regex.Replace(result.Trim(), @"0+?$", @" ");
                // Trims that space and replaces a bare final dot: "12. " becomes "12." and then
                // "12 ". No Trim follows, so a whole number keeps one trailing space, while "12.5
                // " trims to "12.5" and matches nothing here.
                result = System.Text.RegularExpressions.Regex.Replace(result.Trim(), @"[.]$", @" ");
            }
            return result;

        }


        /// <summary>
        /// Second formatter, used for the two amount columns of the account statement: it always
        /// uses two decimals, drops ".00" and shows zero as empty. "1500" gives "1,500.00" and then
        /// "1,500", "2.5" keeps "2.50", and "0" gives "0.00", then "0", then "". double.Parse
        /// throws FormatException on empty or non-numeric text, unlike num_format.
        /// </summary>
        [WebMethod]
        public string num_format2(string num)
        {
            string x = string.Format("{0:N2}", double.Parse(num));
            // N2 gives exactly two decimals, so the only ".00" this can meet is the fractional
            // part; other fractions such as ".50" stay.
            x = x.Replace(".00", "");
            if (x != "0")
                return x;
            else
                return "";
        }

        /// <summary>
        /// Creates the DB.fun helper that the query methods run their SQL through and gives it a
        /// DSN connection string.
        /// </summary>
        public DB.fun define_db()
        {
            DB.fun fn = new DB.fun();
            // Replaced three lines below; from this setting only the DSN name is kept.
            fn.conn_string = ConfigurationManager.ConnectionStrings["connectionString"].ConnectionString;

            // Strips the "Dsn=" prefix so the name can be re-prefixed with the login part
            // appended. A stored "Dsn=acc" with db_login "Uid=u;Pwd=p" ends as
            // "Dsn=acc;Uid=u;Pwd=p".
            String dsn = ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString.Replace("Dsn=", "");
            fn.conn_string = "Dsn=" + dsn + ";" + ConfigurationManager.AppSettings["db_login"];

            return fn;
        }

        /// <summary>
        /// Lets a value into SQL text only when it is an optional minus followed by digits. "42"
        /// and "-3" pass, while "4.2", "12;", "" and null all become "", which leaves the statement
        /// with no value at that spot.
        /// </summary>
        private string sql_num(object value)
        {
            string text = value?.ToString() ?? "";
            return Regex.IsMatch(text, @"^-?\d+$") ? text : "";
        }
        /// <summary>
        /// Prepares text for a single-quoted SQL literal by doubling each quote, so "it's" becomes
        /// "it''s". Null becomes an empty literal. The caller writes the surrounding quotes.
        /// </summary>
        private string sql_text(string value)
        {
            return (value ?? "").Replace("'", "''");
        }
        /// <summary>
        /// Accepts a table name only if it starts with a letter or underscore and goes on with
        /// letters, digits, underscores or dots. "stock_diff" and "inv.diff_1" pass, while "diff-1"
        /// or "t x" become "".
        /// </summary>
        private string sql_name(string value)
        {
            string text = value ?? "";
            return Regex.IsMatch(text, @"^[A-Za-z_][A-Za-z0-9_.]*$") ? text : "";
        }

        /// <summary>
        /// Returns the company banner that tops every report, or null when the query fails. The
        /// banner has three cells (name block, logo, param block), and a full-width tax-number row
        /// is added when the company has one; the border settings make the cells form one closed
        /// frame in both layouts.
        /// </summary>
        public PdfPTable print_header(string comp_id)
        {
            DB.fun fn = define_db();

            // Each text field is COALESCEd to '' under an alias ending in an underscore, so the
            // newline-joined cell texts below have no null parts; logo and tax_no come through a.*
            // as stored.
            string sql = string.Format(@"select a.*,COALESCE(a.param1,'') param1_,COALESCE(a.param2,'') param2_,COALESCE(a.name,'') name_,COALESCE(a.gsm,'') gsm_,COALESCE(a.address,'') address_ from companies a where id={0}", sql_num(comp_id));
            DataTable dt = fn.Get_Data(sql);
            // Row 0 is read below with no row count check, so comp_id must match a company.
            if (dt == null)
                return null;

            // Hairline border width in points for every banner cell; bkcolor is the light grey
            // that replaces transparent logo pixels.
            float border_w = .1f;
            BaseColor bkcolor = WebColors.GetRgbColor("#EEEEEE");
            BaseColor border_color = new BaseColor(System.Drawing.Color.Gray);
            string arabic = ConfigurationManager.AppSettings["pdf_font"];
            // The pdf_font setting names the font file. IDENTITY_H lets the Unicode text be drawn
            // with that file's own glyphs, and embedding keeps the PDF independent of the fonts
            // installed where it is viewed.
            BaseFont bf = BaseFont.CreateFont(arabic, BaseFont.IDENTITY_H, true);


            // A blank Chunk is made only to borrow the library's default style and colour for the
            // 10-point font, which then stays on c.Font for the cells below.
            Chunk c = new Chunk();

            Font header_f = new Font(bf, 10, c.Font.Style, c.Font.Color);

            c.Font = header_f;
            // Text for the third cell: param1_ and param2_ on two lines.
            string header_left = dt.Rows[0]["param1_"]?.ToString() + "\n" + dt.Rows[0]["param2_"]?.ToString();


            // Text for the first cell: name_, gsm_ and address_, one per line.
            string header_center = dt.Rows[0]["name_"]?.ToString() + "\n" + dt.Rows[0]["gsm_"]?.ToString() + "\n" + dt.Rows[0]["address_"]?.ToString();
            // Three columns at 40/20/40 percent of the page width; RTL run direction sets the cell
            // text right to left, which the Arabic captions need.
            PdfPTable header = new PdfPTable(3);
            header.RunDirection = PdfWriter.RUN_DIRECTION_RTL;

            header.HorizontalAlignment = 0;
            header.WidthPercentage = 100;


            header.SetWidths(new float[] { 40, 20, 40
        });
            // DefaultCell only styles content added without a PdfPCell; the explicit cells below
            // set their own borders.
            header.DefaultCell.Border = 0;


            // First cell, framed on top and at its outer side only. Border = 0 clears the side
            // flags, and each BorderWidth setter then turns on just its own side.
            PdfPCell cell_r = new PdfPCell(new Phrase(header_center, c.Font))
            {
                PaddingLeft = 10,
                PaddingRight = 10,
                Border = 0,
                BorderColor = border_color,
                BorderWidthTop = border_w,
                BorderWidthRight = border_w
            };
            // With no tax number this row is the last one, so each of its three cells draws its
            // own bottom edge. With a tax number the full-width row added at the end draws the
            // bottom instead, so the frame is closed either way.
            if (dt.Rows[0]["tax_no"].ToString().Length == 0)
            { 
                cell_r.BorderWidthBottom = border_w;
            }
            cell_r.HorizontalAlignment = 0;
            // Vertical alignment 5 is Element.ALIGN_MIDDLE; horizontal values 0, 1 and 2 mean
            // left, centre and right throughout this class.
            cell_r.VerticalAlignment = 5;

            header.AddCell(cell_r);
            // Any failure while turning the stored logo into an image falls to the catch block,
            // including a NULL logo column that cannot be cast to byte[]. That block still adds a
            // middle cell, so the row keeps three cells.
            try
            {
                iTextSharp.text.Image logo_img = null;
                Byte[] png_bytes = (Byte[])dt.Rows[0]["logo"];
                // The conversion runs inside the using block, while the stream under the
                // System.Drawing image is still open; pdf_image copies every pixel into its own
                // buffer.
                using (MemoryStream mm = new MemoryStream(png_bytes))
                {
                    System.Drawing.Image im = System.Drawing.Image.FromStream(mm);
                    logo_img = pdf_image(im, bkcolor);
                }
                // ScaleToFit keeps the aspect ratio: a 300x100 logo becomes 150x50, and a 100x200
                // one becomes 37.5x75.
                logo_img.ScaleToFit(150f, 75f);
                // Logo cell with a top edge only, plus a bottom edge and padding when no tax row
                // follows.
                PdfPCell cell_logo = new PdfPCell(logo_img)
                {
                    PaddingTop = 5,
                    Border = 0,
                    BorderColor = border_color,
                    BorderWidthTop = border_w
                };
                if (dt.Rows[0]["tax_no"].ToString().Length == 0)
                {
                    cell_logo.PaddingBottom = 5;
                    cell_logo.BorderWidthBottom = border_w;
                }
                cell_logo.HorizontalAlignment = 1;

                header.AddCell(cell_logo);



            }
            catch (Exception)
            {
                iTextSharp.text.Image logo_img = null;
                // A single white pixel stands in for the missing logo. The middle column is
                // filled, so the param cell lands in the third column and is not shifted left.
                Bitmap im = new Bitmap(1, 1);
                im.SetPixel(0, 0, System.Drawing.Color.White);
                logo_img = pdf_image(im, bkcolor);
                logo_img.ScaleToFit(90f, 45f);
                PdfPCell cell_logo = new PdfPCell(logo_img)
                {
                    PaddingTop = 5,
                    Border = 0,
                    BorderColor = border_color,
                    BorderWidthTop = border_w

                };
                if (dt.Rows[0]["tax_no"].ToString().Length == 0)
                {
                    cell_logo.PaddingBottom = 5;
                    cell_logo.BorderWidthBottom = border_w;
                }
                cell_logo.HorizontalAlignment = 1;

                header.AddCell(cell_logo);

            }
            // Third cell, framed on top and at its outer side, so the three cells make a box that
            // is open only at the bottom.
            PdfPCell cell_l = new PdfPCell(new Phrase(header_left, c.Font))
            {
                PaddingLeft = 10,
                PaddingRight = 10,
                Border = 0,
                BorderColor = border_color,
                BorderWidthTop = border_w,
                BorderWidthLeft = border_w
            };
            if (dt.Rows[0]["tax_no"].ToString().Length == 0)
            {
                cell_l.BorderWidthBottom = border_w;
            }
            cell_l.HorizontalAlignment = 2;
            cell_l.VerticalAlignment = 5;

            header.AddCell(cell_l);


            // The tax row spans all three columns and draws the bottom, left and right edges,
            // closing the frame that the cells above left open.
            if (dt.Rows[0]["tax_no"].ToString().Length > 0)
            {
                string taxno = " الرقم الضريبي : " + dt.Rows[0]["tax_no"].ToString();
                PdfPCell cell_taxno = new PdfPCell(new Phrase(taxno, c.Font))
                {
                    Colspan = 3,
                    PaddingLeft = 10,
                    PaddingRight = 10,
                    PaddingBottom = 5,
                    Border = 0,
                    BorderColor = border_color,
                    BorderWidthBottom = border_w,
                    BorderWidthLeft = border_w,
                    BorderWidthRight = border_w
                };
                cell_taxno.HorizontalAlignment = 1;
                cell_taxno.VerticalAlignment = 5;


                header.AddCell(cell_taxno);

            }
            return header;
        }
        /// <summary>
        /// Builds the header strip that sits under the banner and hands the queried rows out
        /// through dt, which print_bill_details and GenerateInvoice then read. offer_flag and
        /// ext_params choose one of five queries, and every later caption and value choice repeats
        /// the same tests. A new flag therefore needs matching branches here and in
        /// print_bill_details. The strip has three cells: a stacked number/date/currency block, a
        /// centred title and a counterpart or range block.
        /// </summary>
        public PdfPTable print_bill_header(string p_tr_id
            , string comp_id
            , string user_id
            , int offer_flag
            , Dictionary<string, string> ext_params
            , out DataTable dt)
        {
            DB.fun fn = define_db();


            // Default query for ordinary bills. The customer name falls back to the bill's param2
            // when cus_id matches no customer, vat_no comes from that customer, and sys_conf rows
            // 18 and 8 arrive on every row as qr_flag and def_remarks. check_user filters by the
            // requesting user, and bill_date is the date cast to text so it prints in the
            // database's own form.
            string sql = string.Format(@"select b.name bill_type_name,COALESCE((select name from customers where id=a.cus_id and comp_id=a.comp_id),a.param2)
 cus_name,
(select vat_no from customers where id = a.cus_id and comp_id = a.comp_id) vat_no,
d.name br_name, e.name curr_name, f.name tr_name, a.*,a.date_::text bill_date
,(select value_ from sys_conf where id = 18) qr_flag
,(select value_ from sys_conf where id = 8) def_remarks
from bills a, bill_type b,branches d, currency e,
tran_type f
where a.bill_type = b.id
and a.br_id = d.id and a.curr_id = e.id
and a.tr_type = f.id

		 and a.comp_id ={0}
		and check_user(a.r_user_id,{1}) 
and a.id ={2}
		order by a.date_ desc", sql_num(comp_id), sql_num(user_id), sql_num(p_tr_id));
            // Flags 8 and 9, and flag 7 without ext_params, read bills2 and also require the
            // transaction type to equal the flag. tr_type here is therefore never 1 or 2, and the
            // qr title chain below is skipped.
            if (offer_flag == 8 || offer_flag == 9 ||
                (offer_flag == 7 && ext_params == null))
            {
                sql = string.Format(@"select b.name bill_type_name,COALESCE((select name from customers where id=a.cus_id and comp_id=a.comp_id),a.param2)
 cus_name,
(select vat_no from customers where id = a.cus_id and comp_id = a.comp_id) vat_no,
d.name br_name, e.name curr_name, f.name tr_name, a.*,a.date_::text bill_date
,(select value_ from sys_conf where id = 18) qr_flag
,(select value_ from sys_conf where id = 8) def_remarks
from bills2 a, bill_type b,branches d, currency e,
tran_type f
where a.bill_type = b.id 
and a.br_id = d.id and a.curr_id = e.id
and a.tr_type = f.id and f.id={3}

		 and a.comp_id ={0}
		and check_user(a.r_user_id,{1}) 
and a.id ={2}
		order by a.date_ desc", sql_num(comp_id), sql_num(user_id), sql_num(p_tr_id), offer_flag);
            }
            else
            if (offer_flag == 4)
            {
                // Flag 4 joins adj_type on adj_id and returns its name under the cus_name alias.
                // This query has no qr_flag, vat_no or def_remarks columns; tr_type is pinned to
                // 4, so the tr_type 1-or-2 reads of those columns never reach these rows.
                sql = string.Format(@"select b.name bill_type_name,c.name cus_name,
d.name br_name,e.name curr_name,f.name tr_name, a.*,a.date_::text bill_date
from bills a,bill_type b,adj_type c,branches d,currency e,
tran_type f
where a.bill_type=b.id and a.adj_id=c.id
and a.br_id=d.id and a.curr_id=e.id
and a.tr_type=f.id
and a.tr_type={3}
         and  a.comp_id={0} 
 and check_user(a.r_user_id,{1}) 
and a.id={2}
order by a.date_ desc", sql_num(comp_id), sql_num(user_id), sql_num(p_tr_id), offer_flag);
            }
            else
            if (offer_flag == 3)
            {
                // Flag 3 joins branches twice: br_name is the bill's branch and to_br_name the one
                // named by to_br_id. tr_type is pinned to 3, and as with flag 4 there are no
                // qr_flag, vat_no or def_remarks columns.
                sql = string.Format(@"select b.name bill_type_name,c.name to_br_name,
d.name br_name,e.name curr_name,f.name tr_name, a.*,a.date_::text bill_date
from bills a,bill_type b, branches c,branches d,currency e,
tran_type f
where a.bill_type=b.id and a.to_br_id=c.id
and a.br_id=d.id and a.curr_id=e.id
and a.tr_type=f.id
and a.tr_type={3}
         and  a.comp_id={0} 
 and check_user(a.r_user_id,{1}) 
and a.id={2}
order by a.date_ desc", sql_num(comp_id), sql_num(user_id), sql_num(p_tr_id), offer_flag);
            }
            else
           
            if (ext_params != null)
            {
                // Any other flag with ext_params reads the caller-named table, keeping rows for
                // the given branch whose diff_qty is non-zero after rounding to 7 decimals. These
                // rows are not a bill; they become the item list that print_bill_details walks.
                // The table therefore needs br_name, item_name, unit_item, inv_qty, br_qty and
                // diff_qty.
                sql = string.Format(@"select a.*,a.e_date::text item_date from {0} a
where round(diff_qty::numeric,7)<>0 
and br_id={1}", sql_name(get_param(ext_params, "p_table")), sql_num(get_param(ext_params, "p_br_id")));
            }

            // A null result ends here. An empty table passes this check, and the Rows[0] reads
            // below then throw IndexOutOfRangeException.
            dt = fn.Get_Data(sql);
            if (dt == null)
                return null;


            // The regular face carries values (11 point on c, 10 point in value_f), and the
            // pdf_font_bold face at 10 point on c1 carries captions.
            string arabic = ConfigurationManager.AppSettings["pdf_font"];
            BaseFont bf = BaseFont.CreateFont(arabic, BaseFont.IDENTITY_H, true);

            string arabic1 = ConfigurationManager.AppSettings["pdf_font_bold"];
            BaseFont bf1 = BaseFont.CreateFont(arabic1, BaseFont.IDENTITY_H, true);

            Chunk c = new Chunk();
            Font header_f = new Font(bf, 11, c.Font.Style, c.Font.Color);

            c.Font = header_f;

            Font value_f = new Font(bf, 10, c.Font.Style, c.Font.Color);

            Chunk c1 = new Chunk();
            Font header_f1 = new Font(bf1, 10, c1.Font.Style, c1.Font.Color);

            c1.Font = header_f1;

            // Three columns at 40/20/40 percent, filled in add order: number-and-date block,
            // title, counterpart block.
            PdfPTable header = new PdfPTable(3);

            header.RunDirection = PdfWriter.RUN_DIRECTION_RTL;

            header.HorizontalAlignment = 0;
            header.WidthPercentage = 100;
            header.SpacingBefore = 10;
            header.SetWidths(new float[] { 40, 20, 40 });
            header.DefaultCell.Border = 0;



            // A one-column inner table lets the first outer cell hold up to three stacked
            // caption-value rows.
            PdfPTable header_left = new PdfPTable(1);
            header_left.RunDirection = PdfWriter.RUN_DIRECTION_RTL;

            header_left.DefaultCell.Border = 0;


            // First caption: the invoice-number caption for flags 0 and 4, the branch caption for
            // flag 7 with ext_params, and a generic number caption otherwise.
            Phrase p = new Phrase();
            if (offer_flag == 0 || offer_flag == 4)
                p.Add(new Chunk("رقم الفاتورة: ", c1.Font));
            else if (offer_flag == 7 && ext_params != null)
                p.Add(new Chunk("الفرع: ", c1.Font));

            else
                p.Add(new Chunk("الرقم: ", c1.Font));
            // The ext_params rows carry no bill_no2, so flag 7 with ext_params shows the branch
            // name from the first row instead.
            if (offer_flag == 7 && ext_params != null)
                p.Add(new Chunk(dt.Rows[0]["br_name"].ToString(), c.Font));
            else
                p.Add(new Chunk(dt.Rows[0]["bill_no2"].ToString(), c.Font));

            PdfPCell cell1 = new PdfPCell(p)
            {
                Border = 0
            };
            header_left.AddCell(cell1);

            // 2


            p = new Phrase();

            // Second line: for flag 7 with ext_params it shows the f_bill_no parameter, for flag 3
            // the bill's own branch (br_name), and for the rest the bill date.
            if (offer_flag == 0)
                p.Add(new Chunk("تاريخ الفاتورة: ", c1.Font));
            else if (offer_flag == 7 && ext_params != null)
                p.Add(new Chunk("من رقم الجرد: ", c1.Font));
            else
            if (offer_flag == 3)
                p.Add(new Chunk("من الفرع: ", c1.Font));
            else
                p.Add(new Chunk("التاريخ: ", c1.Font));

            if (offer_flag == 7 && ext_params != null)
                p.Add(new Chunk(get_param(ext_params, "f_bill_no"), c.Font));
            else
                if (offer_flag == 3)
                p.Add(new Chunk(dt.Rows[0]["br_name"].ToString(), c.Font));
            else
                p.Add(new Chunk(dt.Rows[0]["bill_date"].ToString(), c.Font));

            PdfPCell cell2 = new PdfPCell(p)
            {
                Border = 0
            };

            header_left.AddCell(cell2);

            // 3

            if (offer_flag != 7 && offer_flag != 3)
            {
                // The third line exists only for flags other than 7 and 3. Flag 4 shows the
                // adj_type name carried in cus_name, and the rest show the currency name in the
                // smaller value font.
                p = new Phrase();
                if (offer_flag == 4)
                {
                    p.Add(new Chunk("نوع التسوية: ", c1.Font));
                    p.Add(new Chunk(dt.Rows[0]["cus_name"].ToString(), value_f));
                }
                else

                {
                    p.Add(new Chunk("العملة: ", c1.Font));
                    p.Add(new Chunk(dt.Rows[0]["curr_name"].ToString(), value_f));

                }

                PdfPCell cell3 = new PdfPCell(p)
                {
                    Border = 0
                };
                header_left.AddCell(cell3);
            }

                // The inner table becomes the first outer cell, with its border turned off.
                PdfPCell cell = new PdfPCell(header_left)
            {
                Border = 0
            };
            header.AddCell(cell);

            // 6 main tr title

            string Title_text = "";
            // The title starts as tr_name whenever ext_params is null, and each flag 7 case
            // replaces it with a fixed caption. Rows from the flag 3, 4, 8 and 9 queries carry
            // tr_type equal to the flag, so only rows with tr_type 1 or 2 from the remaining
            // queries enter the qr_flag/is_back/vat_no chain.
            if (ext_params == null)
                Title_text = dt.Rows[0]["tr_name"].ToString();
            if (offer_flag == 7 && ext_params == null)
                Title_text = "جرد مخزني";
            else
            if (offer_flag == 7 && ext_params != null)
                Title_text = "مطابقة مخزنية";
            else
            if (dt.Rows[0]["tr_type"].ToString() == "1" || dt.Rows[0]["tr_type"].ToString() == "2")
            {
                // Six combinations pick the prefix: qr_flag 1 with an empty vat_no gives the
                // simplified tax invoice caption, qr_flag 1 with a vat_no the tax invoice caption,
                // and qr_flag 0 a plain invoice caption. is_back 1 adds a returns suffix in each
                // case. For example, qr_flag "1", is_back "0" and vat_no "" take this first
                // branch; a combination outside the six, such as an empty qr_flag, leaves tr_name
                // as it was.
                if (dt.Rows[0]["qr_flag"].ToString() == "1" && dt.Rows[0]["is_back"].ToString() == "0" && dt.Rows[0]["vat_no"].ToString() == "")
                {
                    Title_text = "فاتورة ضريبية مبسطة - " + dt.Rows[0]["tr_name"]?.ToString();
                }
                else
                if (dt.Rows[0]["qr_flag"].ToString() == "0" && dt.Rows[0]["is_back"].ToString() == "0")
                {
                    Title_text = "فاتورة  " + dt.Rows[0]["tr_name"]?.ToString();
                }
                else
                if (dt.Rows[0]["qr_flag"].ToString() == "1" && dt.Rows[0]["is_back"].ToString() == "1" && dt.Rows[0]["vat_no"].ToString() == "")
                {
                    Title_text = "فاتورة ضريبية مبسطة - " + dt.Rows[0]["tr_name"]?.ToString() + " مرتجع";
                }
                else
                if (dt.Rows[0]["qr_flag"].ToString() == "0" && dt.Rows[0]["is_back"].ToString() == "1")
                {
                    Title_text = "فاتورة  " + dt.Rows[0]["tr_name"]?.ToString() + " مرتجع";
                }
                else
                if (dt.Rows[0]["qr_flag"].ToString() == "1" && dt.Rows[0]["is_back"].ToString() == "0" && dt.Rows[0]["vat_no"].ToString() != "")
                {
                    Title_text = "فاتورة ضريبية  - " + dt.Rows[0]["tr_name"]?.ToString();
                }
                else
                if (dt.Rows[0]["qr_flag"].ToString() == "1" && dt.Rows[0]["is_back"].ToString() == "1" && dt.Rows[0]["vat_no"].ToString() != "")
                {
                    Title_text = "فاتورة ضريبية  - " + dt.Rows[0]["tr_name"]?.ToString() + " مرتجع";
                }
                // Added for every tr_type 1 or 2 row, matched or not, so these titles always end
                // with the bill type name.
                Title_text = Title_text + "  " + dt.Rows[0]["bill_type_name"]?.ToString();
            }

            // Bold title, centred horizontally and vertically in the middle column.
            PdfPCell header_center = new PdfPCell(new Phrase(Title_text, c1.Font))
            {
                Border = 0,
                HorizontalAlignment = 1,
                VerticalAlignment = 5
            };

            header.AddCell(header_center);


            // Third column: a one-column inner table whose lines depend on whether the report
            // names a counterpart or a range.
            PdfPTable right_cells = new PdfPTable(1);
            right_cells.RunDirection = PdfWriter.RUN_DIRECTION_RTL;

            right_cells.DefaultCell.Border = 0;
            right_cells.HorizontalAlignment = 0;

            // 0


            string Title = "";
            // Counterpart mode serves bills without ext_params other than flag 3; the else branch
            // serves flag 3 and every ext_params report.
            if (ext_params == null && offer_flag != 3)

            {
                // Caption choice: branch for flags 4 and 7, customer for tr_type 1 or any flag
                // other than 0 and 9, supplier for tr_type 2 or flag 9. Traced: flag 0 with
                // tr_type 2 fails the customer test and gets supplier, flag 8 gets customer
                // whatever its tr_type, and flag 0 with another tr_type keeps an empty caption.
                if (offer_flag == 4 || offer_flag == 7)
                    Title = "الفرع: ";
                else
                if (dt.Rows[0]["tr_type"].ToString() == "1" || (offer_flag != 0 && offer_flag != 9))
                    Title = "العميل: ";
                else
                if (dt.Rows[0]["tr_type"].ToString() == "2" || offer_flag == 9)
                    Title = "المورد: ";

                PdfPCell cell_title = new PdfPCell(new Phrase(Title, c.Font))
                {
                    Border = 0,
                    HorizontalAlignment = 2
                };

                right_cells.AddCell(cell_title);

                // Name line: br_name for flags 4 and 7, otherwise cus_name, which the default
                // query fills from customers or from param2.
                Phrase x = new Phrase("", c1.Font);
                if (offer_flag == 4 || offer_flag == 7)
                    x = new Phrase(dt.Rows[0]["br_name"].ToString(), c1.Font);
                else
                    x = new Phrase(dt.Rows[0]["cus_name"].ToString(), c1.Font);

                PdfPCell cell_name = new PdfPCell(x)
                {
                    Border = 0,
                    HorizontalAlignment = 2
                };

                right_cells.AddCell(cell_name);

                // The customer's VAT number is added as a third line only for flag 0 and only when
                // the customer has one.
                if (offer_flag == 0 && dt.Rows[0]["vat_no"].ToString().Length > 0)
                {
                    PdfPCell cell_vat = new PdfPCell(new Phrase(dt.Rows[0]["vat_no"].ToString(), c.Font))
                    {
                        Border = 0,
                        HorizontalAlignment = 2
                    };

                    right_cells.AddCell(cell_vat);
                }
            }
            else // بتحويل من فرع إلى فرع
            {
                // Range mode prints a date line and then a 'to' line. Flag 7 with ext_params takes
                // the date and the second inventory number from ext_params (p_date, t_bill_no),
                // and flag 3 shows bill_date and the destination branch. Other ext_params flags
                // get the captions without values.
                p = new Phrase();
                p.Add(new Chunk("التاريخ: ", c1.Font));


                if (offer_flag == 7 && ext_params != null)
                {

                    p.Add(new Chunk(get_param(ext_params, "p_date"), c.Font));
                }
                else
                   if (offer_flag == 3)
                {
                    p.Add(new Chunk(dt.Rows[0]["bill_date"].ToString(), c.Font));
                }

                PdfPCell cell_title1 = new PdfPCell(p)
                {
                    Border = 0,
                    HorizontalAlignment = 2
                };


                right_cells.AddCell(cell_title1);

                p = new Phrase();
                if (offer_flag == 7 && ext_params != null)
                {
                    p.Add(new Chunk("إلى رقم الجرد: ", c1.Font));
                    p.Add(new Chunk(get_param(ext_params, "t_bill_no"), c.Font));
                }
                else
                if (offer_flag == 3)
                {
                    p.Add(new Chunk("إلى الفرع: ", c1.Font));

                    p.Add(new Chunk(dt.Rows[0]["to_br_name"].ToString(), c.Font));

                }


                PdfPCell cell_title = new PdfPCell(p)
                {
                    Border = 0,
                    HorizontalAlignment = 2
                };


                right_cells.AddCell(cell_title);


            }

            // Third outer cell, with 10 points of bottom padding before the item table.
            PdfPCell cell_header = new PdfPCell(right_cells)
            {
                Border = 0,
                PaddingBottom = 10,
                HorizontalAlignment = 0
            };
            header.AddCell(cell_header);

            return header;
        }
        /// <summary>
        /// Builds the item table for GenerateInvoice and appends the totals block beneath it, plus
        /// a QR code for flag 0 when qr_flag is 1. The flag and ext_params decide the column count
        /// (6, 5 or 3), the captions, which row fields fill each column and which totals rows
        /// follow. dt_bill_hdr is the row set from print_bill_header: amount, d_amount, tax_amount,
        /// cost2, remarks and qr_flag are read from its first row, and for ext_params reports its
        /// rows are the item list.
        /// </summary>
        public PdfPTable print_bill_details(string p_tr_id
            , int offer_flag
            , Dictionary<string, string> ext_params
            , DataTable dt_bill_hdr
            )
        {
            DB.fun fn = define_db();
            // Unit price is (cost_price + sls_u_price) * u_val, and the line total is qty times
            // that price plus t_val when tax_type_id is 1. Example: qty 2, cost_price 0,
            // sls_u_price 10, u_val 1, tax_type_id 1 and t_val 3 give item_price 10 and item_total
            // 23; with any other tax_type_id the total stays 20.
            string sql = string.Format(@"select a.*,b.name item_name,c.name unit_name,(a.cost_price+a.sls_u_price)*a.u_val item_price
,a.qty*(a.cost_price+a.sls_u_price)*a.u_val 
+(case when a.tax_type_id=1 then a.t_val else 0 end)
item_total,a.e_date::text item_date
from bill_transactions a,items b,units c
where a.bill_id={0}
and a.item_id=b.id and a.unit_id=c.id
 ", sql_num(p_tr_id));
            // Flags 8, 9 and 7 without ext_params read bill_transactions2, where the price is
            // sls_u_price * u_val and the total never adds t_val.
            if (offer_flag == 8 || offer_flag == 9 ||
                (offer_flag == 7 && ext_params == null))
            {
                sql = string.Format(@"select a.*,b.name item_name,c.name unit_name,(a.sls_u_price)*a.u_val item_price
,a.qty*(a.sls_u_price)*a.u_val item_total,a.e_date::text item_date
from bill_transactions2 a,items b,units c
where a.bill_id={0}
and a.item_id=b.id and a.unit_id=c.id
 ", sql_num(p_tr_id));
            }

            // A null result returns null to GenerateInvoice.
            DataTable dt = fn.Get_Data(sql);
            if (dt == null)
                return null;


            // Styling shared by the table's cells: 0.1-point grey borders and 5 points of padding.
            float border_w = .1f;
            float pads_ = 5;
            Font title_f = FontFactory.GetFont("Arial", BaseFont.IDENTITY_H, 12, 1); // 1 , bold
            Font title_f2 = FontFactory.GetFont("Arial", BaseFont.IDENTITY_H, 14, Font.NORMAL, BaseColor.Blue); // blue

            Font col_f = FontFactory.GetFont("Arial", BaseFont.IDENTITY_H, 8, 1); // 1 , bold
            Font value_f = FontFactory.GetFont("Arial", 8, 0);
            Font value_f1 = FontFactory.GetFont("Arial", 8, 0,
              new BaseColor(0, 0, 255));

            BaseColor bkcolor = WebColors.GetRgbColor("#EEEEEE");
            BaseColor border_color = new BaseColor(System.Drawing.Color.Gray);
            string arabic = ConfigurationManager.AppSettings["pdf_font"];
            BaseFont bf = BaseFont.CreateFont(arabic, BaseFont.IDENTITY_H, true);
            string arabic1 = ConfigurationManager.AppSettings["pdf_font_bold"];
            // The bold face is for captions. The regular face bf carries item text at 11 point
            // (header_f), remarks at 10 (dis_f) and item dates at 8 (value_f3).
            BaseFont bf1 = BaseFont.CreateFont(arabic1, BaseFont.IDENTITY_H, false);


            Chunk c = new Chunk();

            Font header_f = new Font(bf, 11, c.Font.Style, c.Font.Color);
            c.Font = header_f;
            Chunk c1 = new Chunk();
            Font header_f1 = new Font(bf1, 10, c1.Font.Style, c1.Font.Color);
            Font dis_f = new Font(bf, 10, c.Font.Style, c.Font.Color);
            Font value_f3 = new Font(bf, 8, c.Font.Style, c.Font.Color);
            
            
            c1.Font = header_f1;


            // Six columns by default and five for flag 4 or any ext_params report. Flag 7 without
            // ext_params and flag 3 use three columns and show only item, unit and quantity.
            PdfPTable itemTable = new PdfPTable(6);

            if (offer_flag == 4 || ext_params != null)
                itemTable = new PdfPTable(5);
            else
                if (offer_flag == 7 && ext_params == null)
                itemTable = new PdfPTable(3);
            else
                if (offer_flag == 3)
                itemTable = new PdfPTable(3);


            itemTable.RunDirection = PdfWriter.RUN_DIRECTION_RTL;
            itemTable.SpacingBefore = 10;
            itemTable.HorizontalAlignment = 0;

            itemTable.WidthPercentage = 100;
            itemTable.HeaderRows = 1;
            // Default captions for six columns. Flag 4 swaps the price caption for a cost caption,
            // and ext_params reports use a five-caption set ending in counted quantity, stock
            // quantity and difference.
            string[] disp_cap_h = { "الصنف", "الوحدة", "الكمية", "سعر الوحدة", "الضريبة", "المجموع" };

            // headers
            if (offer_flag == 4 || ext_params != null)
            {
                // Five widths summing to 100 with the last column widest; the 3-column layouts use
                // 30/30/40, and the default six use five 12s and a 40.
                itemTable.SetWidths(new float[] { 15, 15,15, 15, 40 });
                if (offer_flag == 4)
                {
                    disp_cap_h = new string[] { "الصنف", "الوحدة", "الكمية", "تكلفة الوحدة", "الضريبة", "المجموع" };

                }   
                else
                if (ext_params != null)

                    disp_cap_h = new string[] { "الصنف", "الوحدة", "كمية الجرد", "كمية المخزن", "الفارق" };
            }
            else
                if (offer_flag == 7 && ext_params == null)

                    itemTable.SetWidths(new float[] { 30, 30, 40 });
            else
                    if (offer_flag == 3)

                itemTable.SetWidths(new float[] { 30, 30, 40 });

            else
                    itemTable.SetWidths(new float[] { 12, 12, 12, 12, 12, 40 });
            itemTable.SpacingAfter = 40;

            itemTable.DefaultCell.Border = Rectangle.BOX;

            // The first three captions are common to every layout.
            PdfPCell cell_th1 = new PdfPCell(new Phrase(disp_cap_h[0], header_f1));
            cell_th1.HorizontalAlignment = 0;
            cell_th1.BackgroundColor = bkcolor;
            itemTable.AddCell(cell_th1);


            PdfPCell cell_th2 = new PdfPCell(new Phrase(disp_cap_h[1], header_f1));
            cell_th2.BackgroundColor = bkcolor;
            cell_th2.HorizontalAlignment = 1;
            itemTable.AddCell(cell_th2);


            PdfPCell cell_th3 = new PdfPCell(new Phrase(disp_cap_h[2], header_f1));
            cell_th3.BackgroundColor = bkcolor;
            cell_th3.HorizontalAlignment = 1;
            itemTable.AddCell(cell_th3);


            // Caption 4 appears in every 5- or 6-column layout. Caption 5 is left out for flag 4
            // and caption 6 for flag 7, so flag 4 shows cost and total, flag 7 with ext_params
            // shows stock quantity and difference, and the default shows all three.
            if ((offer_flag != 7 && offer_flag != 3) || ext_params != null)
            {
                PdfPCell cell_th4 = new PdfPCell(new Phrase(disp_cap_h[3], header_f1));
                cell_th4.BackgroundColor = bkcolor;
                cell_th4.HorizontalAlignment = 1;
                itemTable.AddCell(cell_th4);

                if (offer_flag != 4)
                {
                    PdfPCell cell_th5 = new PdfPCell(new Phrase(disp_cap_h[4], header_f1));
                    cell_th5.BackgroundColor = bkcolor;


                    cell_th5.HorizontalAlignment = 1;
                    itemTable.AddCell(cell_th5);
                }

                if (offer_flag != 7)
                {
                    PdfPCell cell_th6 = new PdfPCell(new Phrase(disp_cap_h[5], header_f1));
                    cell_th6.BackgroundColor = bkcolor;
                    cell_th6.HorizontalAlignment = 1;
                    itemTable.AddCell(cell_th6);
                }
            }

            // The completed header row is fetched back from the table and each of its cells gets
            // borders, padding and the grey background. HeaderRows = 1 repeats this row at the top
            // of each page.
            foreach (PdfPCell ccl in itemTable.GetRow(itemTable.Rows.Count - 1).GetCells())
            {
                set_cell_stype_1(ccl, border_w, border_color, pads_, bkcolor);

            }

            // Running sum of diff_qty, printed as the total for ext_params reports.
            double total_diff_qty = 0;
            // Item rows come from this method's query, or, for ext_params reports, from the header
            // rows, which are the rows of the named table.
            foreach (DataRow item_row in (ext_params == null ? dt.Rows : dt_bill_hdr.Rows))
            {
                Phrase p = new Phrase();
                p.Add(new Chunk(item_row["item_name"].ToString(), header_f));
                // A non-empty item_date goes on its own line in parentheses under the item name in
                // the 8-point font; the Contains check skips rows from tables without that column.
                if (item_row.Table.Columns.Contains("item_date") && item_row["item_date"] != null && item_row["item_date"].ToString().Length > 0)
                {
                    p.Add(new Chunk("\n(" + item_row["item_date"]?.ToString() + ")", value_f3));
                }
                PdfPCell cell = new PdfPCell(p);
                cell.HorizontalAlignment = 0;
                cell.PaddingLeft = 10;
                itemTable.AddCell(cell);

                // From here each cell reads one of two column names, picked by whether ext_params
                // is set: unit_name or unit_item, qty_pr or inv_qty, item_price or br_qty, t_val
                // or diff_qty.
                cell = new PdfPCell(new Phrase(item_row[ext_params == null ? "unit_name" : "unit_item"].ToString(), header_f));
                cell.HorizontalAlignment = 1;
                cell.PaddingLeft = 10;
                itemTable.AddCell(cell);
                if (ext_params != null)
                {
                    // double.Parse throws on an empty or non-numeric diff_qty; the ext_params
                    // query returns only rows where it is non-zero.
                    total_diff_qty += double.Parse(item_row["diff_qty"].ToString());
                }
                cell = new PdfPCell(new Phrase(num_format(item_row[ext_params == null ? "qty_pr" : "inv_qty"].ToString()), header_f));
                cell.HorizontalAlignment = 1;
                cell.PaddingLeft = 10;
                itemTable.AddCell(cell);

                // Same column tests as the header captions, so each item row has as many cells as
                // the table has columns and the row completes.
                if ((offer_flag != 7 && offer_flag != 3) || ext_params != null)
                {
                    cell = new PdfPCell(new Phrase(num_format(item_row[ext_params == null ? "item_price" : "br_qty"].ToString()), header_f));
                    cell.HorizontalAlignment = 1;
                    cell.PaddingLeft = 10;
                    itemTable.AddCell(cell);

                    if (offer_flag != 4)
                    {
                        // Tax column for bills and difference column for ext_params reports; left
                        // out for flag 4.
                        cell = new PdfPCell(new Phrase(num_format(item_row[ext_params == null ? "t_val" : "diff_qty"].ToString()), header_f));
                        cell.HorizontalAlignment = 1;
                        cell.PaddingLeft = 10;
                        cell.BorderWidth = border_w;
                        cell.BorderColor = border_color;
                        itemTable.AddCell(cell);
                    }

                    if (offer_flag != 7)
                    { 
                        // Line total, left out for flag 7; for flag 4 it follows the cost column.
                        cell = new PdfPCell(new Phrase(num_format(item_row["item_total"].ToString()), header_f));
                        cell.HorizontalAlignment = 1;
                        itemTable.AddCell(cell);
                    }
                }


                // Styles the row just completed, without a background.
                foreach (PdfPCell ccl in itemTable.GetRow(itemTable.Rows.Count - 1).GetCells())
                {
                    set_cell_stype_1(ccl, border_w, border_color, pads_, null);

                }
            }

            // Remarks from the header row print under the items after three asterisks, with zero
            // border width and the cell's own padding.
            if (ext_params == null && dt_bill_hdr.Rows[0]["remarks"].ToString().Length > 0)
            {
                PdfPCell cell_rmrk = new PdfPCell(new Phrase("*** " + dt_bill_hdr.Rows[0]["remarks"].ToString(), dis_f));
                cell_rmrk.Colspan = 6;
                cell_rmrk.HorizontalAlignment = 0;
                set_cell_stype_1(cell_rmrk, 0, border_color, 0, null);
                itemTable.AddCell(cell_rmrk);
            }
            // Two blank full-width rows separate bill items from their totals.
            if (ext_params == null)
            {
                empty_rows(itemTable, 2);
            }


            // A blank cell spanning 3 columns, or 1 in the 3-column layouts, puts the totals box
            // under the last columns in add order.
            if ((offer_flag != 7 && offer_flag != 3)|| ext_params!=null)
            {
                empty_cells(itemTable, 3);

            }
            else
            {
                empty_cells(itemTable, 1);
            }

            // Two-cell inner table holding a caption and its value; each totals row below follows
            // this pattern.
            PdfPTable temp_cell = new PdfPTable(2);
            temp_cell.RunDirection = PdfWriter.RUN_DIRECTION_RTL;

            temp_cell.DefaultCell.Border = 0;
            temp_cell.HorizontalAlignment = 0;
           
            // Caption: cost total for flag 4, quantity total for flag 7 without ext_params and for
            // flag 3, difference total for flag 7 with ext_params, and a plain total otherwise.
            string total_text = "الإجمالي : ";
            if (offer_flag == 4)
            {
                total_text = "إجمالي التكلفة :";
            }
            else
                if (offer_flag == 7 && ext_params == null)
            {
                total_text = "إجمالي الكمية :";
            }
            else
                if (offer_flag == 3)
            {
                total_text = "إجمالي الكمية :";
            }
            else
                if (offer_flag == 7 && ext_params != null)
            {
                total_text = "إجمالي الفارق :";

            }
            PdfPCell cell_title2 = new PdfPCell(new Phrase(total_text, header_f1))
            {
                Border = Rectangle.LEFT_BORDER | Rectangle.RIGHT_BORDER,
                HorizontalAlignment = 1
            };
            set_cell_stype_1(cell_title2, border_w, border_color, pads_, bkcolor);
            temp_cell.AddCell(cell_title2);

            // Flag 7 without ext_params and flag 3 print the header amount, and flag 7 with
            // ext_params prints total_diff_qty.
            double total_ = 0;

            if (offer_flag == 7)
            {
                if (ext_params == null)
                {


                    total_ = double.Parse(dt_bill_hdr.Rows[0]["amount"].ToString());

                }
                else
                {
                    total_ = total_diff_qty;
                }
            }
            else
                    if (offer_flag == 3)
            {
                total_ = double.Parse(dt_bill_hdr.Rows[0]["amount"].ToString());
            }
            else
            {
                // Other flags print amount + d_amount - tax_amount - cost2, with an empty cost2
                // counted as 0. Example: amount 115, d_amount 10, tax_amount 15 and an empty cost2
                // give 110.
                total_ = double.Parse(dt_bill_hdr.Rows[0]["amount"].ToString()) + 
                    double.Parse(dt_bill_hdr.Rows[0]["d_amount"].ToString()) -
                    double.Parse(dt_bill_hdr.Rows[0]["tax_amount"].ToString()) -
                    double.Parse(dt_bill_hdr.Rows[0]["cost2"].ToString()=="" ? "0" : dt_bill_hdr.Rows[0]["cost2"].ToString());
            }

            PdfPCell cell_total = new PdfPCell(new Phrase(num_format(total_.ToString()), header_f1))
            {
                HorizontalAlignment = 1,
                Border = Rectangle.LEFT_BORDER | Rectangle.RIGHT_BORDER
            };
            set_cell_stype_1(cell_total, border_w, border_color, pads_, null);

            temp_cell.AddCell(cell_total);

            PdfPCell temp_cell2 = new PdfPCell(temp_cell);

            // The colspan completes the row: 1 blank + 2 in the 3-column layouts, and 3 blank +
            // NumberOfColumns - 3 otherwise, which is 3 + 3 for six columns and 3 + 2 for five.
            if (offer_flag == 7 || offer_flag == 3)
            {
                temp_cell2.Colspan = 2;
            }
            else
                if (itemTable.NumberOfColumns - 3 > 1)
            {
                temp_cell2.Colspan = itemTable.NumberOfColumns - 3;
            }

            itemTable.AddCell(temp_cell2);

            // Discount, tax, fees, net and QR rows follow only for flags other than 7, 3 and 4.
            // Each is 3 blank columns plus a 3-column box, sized for the 6-column layout.
            if (offer_flag != 7 && offer_flag != 3 && offer_flag != 4)
            {
                empty_cells(itemTable, 3);
                PdfPTable temp_cell3 = new PdfPTable(2);
                temp_cell3.RunDirection = PdfWriter.RUN_DIRECTION_RTL;

                temp_cell3.DefaultCell.Border = 0;
                temp_cell3.HorizontalAlignment = 0;

                PdfPCell cell_title3 = new PdfPCell(new Phrase("الخصم : ", header_f1))
                {
                    Border = Rectangle.LEFT_BORDER | Rectangle.RIGHT_BORDER,
                    HorizontalAlignment = 1
                };


                set_cell_stype_1(cell_title3, border_w, border_color, pads_, bkcolor);

                temp_cell3.AddCell(cell_title3);

                PdfPCell cell_total3 = new PdfPCell(new Phrase(num_format(dt_bill_hdr.Rows[0]["d_amount"].ToString()), header_f1))
                {
                    HorizontalAlignment = 1,
                    Border = Rectangle.LEFT_BORDER | Rectangle.RIGHT_BORDER
                };


                set_cell_stype_1(cell_total3, border_w, border_color, pads_, null);

                temp_cell3.AddCell(cell_total3);

                PdfPCell temp_cell23 = new PdfPCell(temp_cell3);

                temp_cell23.Colspan = 3;

                itemTable.AddCell(temp_cell23);

                // Tax row only when tax_amount is above zero.
                if (double.Parse(dt_bill_hdr.Rows[0]["tax_amount"].ToString()) > 0)
                {
                    empty_cells(itemTable, 3);
                    PdfPTable temp_cell4 = new PdfPTable(2);
                    temp_cell4.RunDirection = PdfWriter.RUN_DIRECTION_RTL;

                    temp_cell4.DefaultCell.Border = 0;
                    temp_cell4.HorizontalAlignment = 0;
                    PdfPCell cell_title4 = new PdfPCell(new Phrase("الضريبة : ", header_f1))
                    {
                        Border = Rectangle.LEFT_BORDER | Rectangle.RIGHT_BORDER,
                        HorizontalAlignment = 1
                    };
                    set_cell_stype_1(cell_title4, border_w, border_color, pads_, bkcolor);

                    temp_cell4.AddCell(cell_title4);
                    PdfPCell cell_total4 = new PdfPCell(new Phrase(num_format(dt_bill_hdr.Rows[0]["tax_amount"].ToString()), header_f1))
                    {
                        HorizontalAlignment = 1,
                        Border = Rectangle.LEFT_BORDER | Rectangle.RIGHT_BORDER
                    };
                    set_cell_stype_1(cell_total4, border_w, border_color, pads_, null);

                    temp_cell4.AddCell(cell_total4);


                    PdfPCell temp_cell24 = new PdfPCell(temp_cell4)
                    {
                        Colspan = 3
                    };
                    itemTable.AddCell(temp_cell24);

                }
                // Other-fees row only when cost2 is above zero; an empty cost2 counts as 0.
                if (double.Parse(dt_bill_hdr.Rows[0]["cost2"].ToString()=="" ? "0" : dt_bill_hdr.Rows[0]["cost2"].ToString()) > 0)
                {
                    empty_cells(itemTable, 3);
                    PdfPTable temp_cell5 = new PdfPTable(2);
                    temp_cell5.RunDirection = PdfWriter.RUN_DIRECTION_RTL;

                    temp_cell5.DefaultCell.Border = 0;
                    temp_cell5.HorizontalAlignment = 0;
                    PdfPCell cell_title5 = new PdfPCell(new Phrase("رسوم أخرى : ", header_f1))
                    {
                        Border = Rectangle.LEFT_BORDER | Rectangle.RIGHT_BORDER,
                        HorizontalAlignment = 1
                    };
                    set_cell_stype_1(cell_title5, border_w, border_color, pads_, bkcolor);

                    temp_cell5.AddCell(cell_title5);


                    PdfPCell cell_total5 = new PdfPCell(new Phrase(num_format(dt_bill_hdr.Rows[0]["cost2"].ToString()), header_f1))
                    {
                        HorizontalAlignment = 1,
                        Border = Rectangle.LEFT_BORDER | Rectangle.RIGHT_BORDER
                    };

                    set_cell_stype_1(cell_total5, border_w, border_color, pads_, null);

                    temp_cell5.AddCell(cell_total5);


                    PdfPCell temp_cell25 = new PdfPCell(temp_cell5)
                    {
                        Colspan = 3
                    };
                    itemTable.AddCell(temp_cell25);
                }
                empty_cells(itemTable, 3);
                PdfPTable temp_cell6 = new PdfPTable(2);
                temp_cell6.RunDirection = PdfWriter.RUN_DIRECTION_RTL;

                temp_cell6.DefaultCell.Border = 0;
                temp_cell6.HorizontalAlignment = 0;

                string net_text = "";
                // nt repeats the figure shown in the first total row.
                double nt = double.Parse(dt_bill_hdr.Rows[0]["amount"].ToString()) +
                    double.Parse(dt_bill_hdr.Rows[0]["d_amount"].ToString()) 
                   - double.Parse(dt_bill_hdr.Rows[0]["tax_amount"].ToString())
                   - double.Parse(dt_bill_hdr.Rows[0]["cost2"].ToString()=="" ? "0" : dt_bill_hdr.Rows[0]["cost2"].ToString());

                // With nt substituted, the test reduces to amount == amount + 2 * d_amount -
                // cost2, so it holds when cost2 equals twice d_amount (both zero in the plain
                // case) and the tax is non-zero. Example: amount 115, d_amount 0, tax_amount 15
                // and cost2 0 give nt 100, and 100 + 15 + 0 = 115 picks the tax-inclusive caption;
                // with d_amount 10 the sum is 135 and the net caption is used.
                if (double.Parse(dt_bill_hdr.Rows[0]["amount"].ToString()) == (nt +
                    double.Parse(dt_bill_hdr.Rows[0]["tax_amount"].ToString()) 
                    +
                    double.Parse(dt_bill_hdr.Rows[0]["d_amount"].ToString())) 
                    && double.Parse(dt_bill_hdr.Rows[0]["tax_amount"].ToString()) != 0)
                {
                    net_text = "الإجمالي شامل الضريبة: ";
                }
                else
                {
                    net_text = "الصافي: ";
                }
                PdfPCell cell_title6 = new PdfPCell(new Phrase(net_text, header_f1))
                {
                    HorizontalAlignment = 1,
                    Border = Rectangle.LEFT_BORDER | Rectangle.RIGHT_BORDER
                };
                set_cell_stype_1(cell_title6, border_w, border_color, pads_, bkcolor);

                temp_cell6.AddCell(cell_title6);

                // Either caption is followed by the header amount itself.
                PdfPCell cell_total6 = new PdfPCell(new Phrase(num_format(dt_bill_hdr.Rows[0]["amount"].ToString()), header_f1))
                {
                    HorizontalAlignment = 1,
                    Border = Rectangle.LEFT_BORDER | Rectangle.RIGHT_BORDER
                };
                set_cell_stype_1(cell_total6, border_w, border_color, pads_, null);

                temp_cell6.AddCell(cell_total6);
                PdfPCell temp_cell26 = new PdfPCell(temp_cell6)
                {
                    Colspan = 3
                };
                itemTable.AddCell(temp_cell26);

                // qr code
                if (dt_bill_hdr.Rows[0]["qr_flag"].ToString() == "1" && offer_flag == 0)
                {

                    // The QR payload comes from DB.fun.generate_qr for this company, bill id and
                    // tr_type. Its bytes are Base64 encoded, so the code holds plain ASCII text.
                    byte[] qr_byts = fn.generate_qr(dt_bill_hdr.Rows[0]["comp_id"].ToString(), dt_bill_hdr.Rows[0]["id"].ToString(), dt_bill_hdr.Rows[0]["tr_type"].ToString());

                    string qr_str = System.Convert.ToBase64String(qr_byts);


                    QRCodeGenerator qrGenerator = new QRCodeGenerator();
                    // ECC level Q lets a reader recover the code with about a quarter of it
                    // damaged.
                    QRCodeData qrCodeData = qrGenerator.CreateQrCode(qr_str, QRCodeGenerator.ECCLevel.Q);
                    QRCode qrCode = new QRCode(qrCodeData);
                    // GetGraphic(20) draws each module as a 20x20 pixel square; ScaleToFit below
                    // shrinks the whole code to at most 100 points.
                    Bitmap qrCodeImage = qrCode.GetGraphic(20);



                    // One blank row, then 3 blank columns, so the QR cell spans the last three
                    // columns.
                    empty_rows(itemTable, 1);
                    empty_cells(itemTable, 3);
                    Image qr_gif = null;

                    qr_gif = pdf_image(qrCodeImage, bkcolor);
                    qr_gif.ScaleToFit(100f, 100f);
                    PdfPCell cell_logo = new PdfPCell(qr_gif)
                    {
                        PaddingTop = 5,
                        Border = 0,
                        BorderColor = border_color,

                        Colspan = 3
                    };
                    // Right-aligned within its three-column span.
                    cell_logo.HorizontalAlignment = 2;

                    itemTable.AddCell(cell_logo);
                }
            }
            // Table content
            return itemTable;
        }
        //
        // print doc
        //
        public PdfPTable print_doc_header(string p_tr_id
            , string comp_id
            , string user_id
            , string bill_id
            , out DataTable dt
            , string title_ = "")
        {
            // Builds the header strip for vouchers and for the account statement, and hands the
            // grouped voucher row out through dt. With bill_id "0" the side cells are blank and
            // only the title shows, so the query's rows are not read; otherwise row 0 supplies the
            // reference number, account, date and amount.
            DB.fun fn = define_db();
            // One row per voucher. p_amount sums in * out * curr_price / p_curr_price over the
            // in=1 lines, with a zero rate taken as 1: out 100, curr_price 3.75 and p_curr_price 1
            // give 375, and p_curr_price 0 gives the same. d_title picks one of two captions on
            // tr_type 5.
            string sql = string.Format(@"SELECT distinct a.p_id as _id ,a.p_date::text p_date  ,
            (case when a.in=1 then sum((a.in*out 
            *(case when curr_price=0 then 1 else curr_price end ) 
            /(case when p_curr_price=0 then 1 else p_curr_price end ) 
            )) 
             else 0 end ) 
             p_amount 
            , a.p_remarks p_remarks , 
            (select h.code_name from currency h where h.id=a.p_curr_id)
curr_name, 
(select h.name from customers h where h.id=a.cash_id and h.comp_id=a.comp_id ) cash_name, 
(select h.name from tran_type h where h.id=a.tr_type) doc_type, 
            a.p_ref_no p_ref_no ,
(case when a.tr_type=5 then 'ويقيد إلى حسابات:-' else 'ويقيد من حسابات:-' end) d_title,a.tr_type

             from transactions_v a   
             where  a.bill_id={3} and a.in=1 
	 and a.comp_id={0}
	 and check_user(a.r_user_id,{1})
	 and a.p_id={2}
          
     group by
a.p_id,a.comp_id,a.p_date,a.p_remarks,a.p_curr_id,a.p_ref_no,a.in ,a.cash_id,a.tr_type 
            order by p_date
desc,a.p_id desc ", sql_num(comp_id), sql_num(user_id), sql_num(p_tr_id), sql_num(bill_id));
             dt = fn.Get_Data(sql);
            if (dt == null)
                return null;

             string arabic = ConfigurationManager.AppSettings["pdf_font"];
            BaseFont bf = BaseFont.CreateFont(arabic, BaseFont.IDENTITY_H, true);

            string arabic1 = ConfigurationManager.AppSettings["pdf_font_bold"];
            BaseFont bf1 = BaseFont.CreateFont(arabic1, BaseFont.IDENTITY_H, true);
            Chunk c = new Chunk();
            Font header_f = new Font(bf, 11, c.Font.Style, c.Font.Color);

            c.Font = header_f;

            Font value_f = new Font(bf, 8, c.Font.Style, c.Font.Color);

            Chunk c1 = new Chunk();
            Font header_f1 = new Font(bf1, 10, c1.Font.Style, c1.Font.Color);

            c1.Font = header_f1;
            PdfPTable header = new PdfPTable(3);
            header.RunDirection = PdfWriter.RUN_DIRECTION_RTL;

            header.HorizontalAlignment = 0;
            header.WidthPercentage = 100;
            // Columns at 35/30/35 percent.
            header.SetWidths(new float[] { 35, 30, 35 });
            header.DefaultCell.Border = 0;
            header.SpacingBefore = 5;

            // The first cell holds the reference number and the cash account name; for bill_id "0"
            // a blank cell takes its place so the row still gets three cells.
            if (bill_id != "0")
            {
                PdfPTable header_left = new PdfPTable(1);
                header_left.RunDirection = PdfWriter.RUN_DIRECTION_RTL;

                header_left.DefaultCell.Border = 0;
                


                Phrase p = new Phrase();
                p.Add(new Chunk("رقم السند: ", c1.Font));
                p.Add(new Chunk(dt.Rows[0]["p_ref_no"].ToString(), header_f));

                PdfPCell cell1 = new PdfPCell(p)
                {
                    Border = 0
                };
                header_left.AddCell(cell1);


                // 3

                p = new Phrase();
                p.Add(new Chunk("الحساب: ", c1.Font));
                p.Add(new Chunk(dt.Rows[0]["cash_name"].ToString(), header_f));


                PdfPCell cell3 = new PdfPCell(p)
                {
                    Border = 0
                };
                header_left.AddCell(cell3);

                PdfPCell cell = new PdfPCell(header_left)
                {
                    Border = 0,
                    PaddingBottom = 10
                };
                header.AddCell(cell);

            }
            else
            {
                empty_cells(header, 1);
            }
            // 6 main tr title

            string Title_text = "قيد يومي";
            // tr_type 5 and 6 get their own voucher captions; any other type keeps the journal
            // caption set above.
            if (bill_id != "0")
            {

                if (dt.Rows[0]["tr_type"].ToString() == "5")
                {
                    Title_text = "سند قبض";
                }
                else
                if (dt.Rows[0]["tr_type"].ToString() == "6")
                {
                    Title_text = "سند صرف";
                }
            }

            // A caller title replaces the caption only when bill_id is "0", which is how
            // GenerateAccount passes its statement title.
            if (title_.Length > 0 && bill_id == "0")
                Title_text = title_;
            PdfPCell header_center = new PdfPCell(new Phrase(Title_text, c1.Font))
            {
                Border = 0,
                HorizontalAlignment = 1,
                VerticalAlignment = 5
            };

            header.AddCell(header_center);



            // Third cell with the date and amount lines, centred in the inner table.
            if (bill_id != "0")
            {

                PdfPTable right_cells = new PdfPTable(1);
                right_cells.RunDirection = PdfWriter.RUN_DIRECTION_RTL;

                right_cells.DefaultCell.Border = 0;
                right_cells.HorizontalAlignment = 0;

                // 0
                Phrase p = new Phrase();
                p.Add(new Chunk("التاريخ: ", c1.Font));
                p.Add(new Chunk(dt.Rows[0]["p_date"].ToString(), header_f));

                PdfPCell cell0 = new PdfPCell(p)
                {
                    Border = 0,
                    HorizontalAlignment = 1
                };

                right_cells.AddCell(cell0);


                // 3

                p = new Phrase();
                p.Add(new Chunk("المبلغ: ", c1.Font));
                // The amount is printed in bold with spaces around it, followed by the currency
                // code in 8 point.
                p.Add(new Chunk("  " + num_format(dt.Rows[0]["p_amount"].ToString()) + "    ", c1.Font));
                p.Add(new Chunk(dt.Rows[0]["curr_name"].ToString(), value_f));

                PdfPCell cell3 = new PdfPCell(p)
                {
                    Border = 0,
                    HorizontalAlignment = 1
                };
                right_cells.AddCell(cell3);




                PdfPCell cell = new PdfPCell(right_cells)
                {
                    Border = 0,
                    PaddingBottom = 10,
                    VerticalAlignment = 5,
                    HorizontalAlignment = 0
                };
                header.AddCell(cell);
            }
            else
            {

                        // A blank third cell completes the row for bill_id "0".
                        empty_cells(header, 1);
            }
            return header;
            }


            /// <summary>
            /// Lists the lines of one voucher (bill_id -3 in transactions_v) as account, remarks,
            /// amount and currency; GenerateDoc calls it when bill_id is "-3".
            /// </summary>
            public PdfPTable print_doc_details(string p_tr_id
            , string comp_id
            , string user_id
            , DataTable dt_bill_hdr
            )
        {
            DB.fun fn = define_db();
            // Lines where cus_id equals cash_id are excluded, and a line joins a customer through
            // either cus_id or t_cus_id. When pay_id is not 0, the cheque number and date are
            // appended with captions. PostgreSQL turns a concatenation with NULL into NULL, so
            // COALESCE drops a caption whose value is missing.
            string sql = string.Format(@"select a.id id,a.p_id, b.id b_id,b.name::text cus_name,a.date_,a.out amount
,(case when a.pay_id=0 then a.remarks else a.remarks|| COALESCE(nullif(' رقم الشيك:'||a.cheque_no,null),'')
  ||COALESCE(nullif(' تاريخ الشيك:'||a.cheque_date,null),'')
  end) remarks ,c.code_name curr_name,a.p_ref_no,a.tr_type
from transactions_v a,customers b,currency c,companies d 
where (a.cus_id=b.id or a.t_cus_id=b.id)
and b.comp_id=d.id and a.comp_id=d.id
and a.bill_id=-3 and a.cus_id!=a.cash_id
and a.curr_id=c.id
and a.comp_id={0}
and check_user(a.r_user_id,{1})
and a.p_id={2}
 order by a.id", sql_num(comp_id), sql_num(user_id), sql_num(p_tr_id));
             DataTable dt = fn.Get_Data(sql);
            if (dt == null)
                return null;

            float border_w = .1f;
            float pads_ = 5;
            BaseColor bkcolor = WebColors.GetRgbColor("#EEEEEE");
            BaseColor border_color = new BaseColor(System.Drawing.Color.Gray);
            string arabic = ConfigurationManager.AppSettings["pdf_font"];
            BaseFont bf = BaseFont.CreateFont(arabic, BaseFont.IDENTITY_H, true);
            string arabic1 = ConfigurationManager.AppSettings["pdf_font_bold"];
            BaseFont bf1 = BaseFont.CreateFont(arabic1, BaseFont.IDENTITY_H, false);

            Chunk c = new Chunk();
            Font header_f = new Font(bf, 11, c.Font.Style, c.Font.Color);
            c.Font = header_f;
            Chunk c1 = new Chunk();
            Font header_f1 = new Font(bf1, 10, c1.Font.Style, c1.Font.Color);
            c1.Font = header_f1;

            // Four columns at 10/20/35/35 percent; HeaderRows repeats the caption row on each
            // page.
            PdfPTable itemTable = new PdfPTable(4);
           itemTable.RunDirection = PdfWriter.RUN_DIRECTION_RTL;
            itemTable.HorizontalAlignment = 0;
            itemTable.WidthPercentage = 100;
            itemTable.SetWidths(new float[] { 10, 20, 35, 35 });
            itemTable.SpacingAfter = 40;
            itemTable.DefaultCell.Border = Rectangle.BOX;
            itemTable.HeaderRows = 1;
            PdfPCell cell_th1 = new PdfPCell(new Phrase("إسم الحساب", header_f1));
            cell_th1.HorizontalAlignment = 0;
            cell_th1.BackgroundColor = bkcolor;
            itemTable.AddCell(cell_th1);

            PdfPCell cell_th5 = new PdfPCell(new Phrase("البيان", header_f1));
            cell_th5.BackgroundColor = bkcolor;
            cell_th5.HorizontalAlignment = 1;
            itemTable.AddCell(cell_th5);
            
            PdfPCell cell_th3 = new PdfPCell(new Phrase("المبلغ", header_f1));
            cell_th3.BackgroundColor = bkcolor;
            cell_th3.HorizontalAlignment = 1;
            itemTable.AddCell(cell_th3);


            PdfPCell cell_th4 = new PdfPCell(new Phrase("العملة", header_f1));
            cell_th4.BackgroundColor = bkcolor;
            cell_th4.HorizontalAlignment = 1;
            itemTable.AddCell(cell_th4);


            // Styles the completed caption row with borders, padding and the grey background.
            foreach (PdfPCell ccl in itemTable.GetRow(itemTable.Rows.Count - 1).GetCells())
            { 
                set_cell_stype_1(ccl, border_w, border_color, pads_, bkcolor);

            }
            // Adds one table row of four cells per line and styles it once it is complete.
            foreach (DataRow item_row in dt.Rows)
            {

                Phrase p = new Phrase();
                p.Add(new Chunk(item_row["cus_name"].ToString(), header_f));
                PdfPCell cell  = new PdfPCell(p);
                cell.HorizontalAlignment = 0;
                cell.PaddingLeft = 10;
                itemTable.AddCell(cell);

                cell = new PdfPCell(new Phrase(item_row["remarks"].ToString(), header_f));
                cell.HorizontalAlignment = 1;
                cell.PaddingLeft = 10;
                itemTable.AddCell(cell);
                
                cell = new PdfPCell(new Phrase(num_format(item_row["amount"].ToString()), header_f));
                cell.HorizontalAlignment = 1;
                     cell.PaddingLeft = 10;
                    itemTable.AddCell(cell);
                cell = new PdfPCell(new Phrase(item_row["curr_name"].ToString(), header_f));
                cell.HorizontalAlignment = 1;
                cell.PaddingLeft = 10;
                itemTable.AddCell(cell);


                foreach (PdfPCell ccl in itemTable.GetRow(itemTable.Rows.Count - 1).GetCells())
                {
                    set_cell_stype_1(ccl, border_w, border_color, pads_, null);

                }
            }
            
            // Two blank full-width rows end the table.
            empty_rows(itemTable, 2);

            return itemTable;
            }

        /// <summary>
        /// Renders any DataTable with one column per DataColumn, a full-width title row and a
        /// caption row; GenerateDataTable calls it. Values print with ToString, so DBNull shows as
        /// empty and numbers skip num_format.
        /// </summary>
        public PdfPTable print_dt_details(DataTable dt
            ,  string title_)
        {
            if (dt == null)
                return null;
            float border_w = .1f;
            float pads_ = 5;
            Font title_f = FontFactory.GetFont("Arial", BaseFont.IDENTITY_H, 12, 1); // 1 , bold
            Font title_f2 = FontFactory.GetFont("Arial", BaseFont.IDENTITY_H, 14, Font.NORMAL, BaseColor.Blue); // blue

            Font col_f = FontFactory.GetFont("Arial", BaseFont.IDENTITY_H, 8, 1); // 1 , bold
            Font value_f = FontFactory.GetFont("Arial", 8, 0);
            Font value_f1 = FontFactory.GetFont("Arial", 8, 0,
              new BaseColor(0, 0, 255));

            BaseColor bkcolor = WebColors.GetRgbColor("#EEEEEE");
            BaseColor border_color = new BaseColor(System.Drawing.Color.Gray);
            string arabic = ConfigurationManager.AppSettings["pdf_font"];
            BaseFont bf = BaseFont.CreateFont(arabic, BaseFont.IDENTITY_H, true);
            string arabic1 = ConfigurationManager.AppSettings["pdf_font_bold"];
            BaseFont bf1 = BaseFont.CreateFont(arabic1, BaseFont.IDENTITY_H, false);

            Chunk c = new Chunk();
            Font header_f = new Font(bf, 11, c.Font.Style, c.Font.Color);
            c.Font = header_f;
            Chunk c1 = new Chunk();
            Font header_f1 = new Font(bf1, 10, c1.Font.Style, c1.Font.Color);
            c1.Font = header_f1;

            // Equal widths of 100 / column count each; 4 columns get 25 percent apiece.
            PdfPTable itemTable = new PdfPTable(dt.Columns.Count);
            itemTable.RunDirection = PdfWriter.RUN_DIRECTION_RTL;
            itemTable.HorizontalAlignment = 0;
            itemTable.WidthPercentage = 100;
            float[] arr = Enumerable.Repeat(100f / dt.Columns.Count, dt.Columns.Count).ToArray();
            itemTable.SetWidths(arr);
            itemTable.SpacingAfter = 40;
            itemTable.DefaultCell.Border = Rectangle.BOX;
            // Both the title row and the caption row repeat at the top of each page.
            itemTable.HeaderRows = 2;
            Phrase p = new Phrase();
            p.Add(new Chunk(title_, header_f1));
            PdfPCell cell1 = new PdfPCell(p);
            // The title cell spans every column, so it alone makes up the first row.
            cell1.Colspan = dt.Columns.Count;
            cell1.HorizontalAlignment = 0;
            cell1.BackgroundColor = bkcolor;

            itemTable.AddCell(cell1);
            foreach (DataColumn dc in dt.Columns)
            {
                p = new Phrase();
                // DataColumn.Caption falls back to ColumnName when no caption was set, so a caller
                // can rename a heading by setting Caption.
                p.Add(new Chunk(dc.Caption, header_f1));

                PdfPCell cell_th1 = new PdfPCell(p);
                cell_th1.BackgroundColor = bkcolor;
                itemTable.AddCell(cell_th1);
            }

         foreach (DataRow item_row in dt.Rows)
            {
                foreach (DataColumn dc in dt.Columns)
                {
                    Phrase p1 = new Phrase();
                    p1.Add(new Chunk(item_row[dc].ToString(), header_f));
                PdfPCell cell = new PdfPCell(p1);
                cell.HorizontalAlignment = 0;
                cell.PaddingLeft = 10;
                itemTable.AddCell(cell);

                }


                // Styles each completed data row without a background.
                foreach (PdfPCell ccl in itemTable.GetRow(itemTable.Rows.Count - 1).GetCells())
                {
                    set_cell_stype_1(ccl, border_w, border_color, pads_, null);

                }
            }
            empty_rows(itemTable, 2);
            return itemTable;

            }

            /// <summary>
            /// Returns each distinct curr_name once; print_account_details builds one section per
            /// entry. Field&lt;string&gt; needs curr_name to be a string column.
            /// </summary>
            public List<string> get_curr_list(DataTable dt)
        {
            List<string> list1 = new List<string>();
            
            var distinctRows = dt.AsEnumerable()
                                .Select(row => row.Field<string>("curr_name")).Distinct();
            foreach (string _row in distinctRows)
            {
                list1.Add(_row);
            }
            
            return list1;
        }
        //print account statement
        public PdfPTable print_account_details(string p_cus_id
            , string comp_id
            , string f_date
            , string t_date
            , DataTable dt_bill_hdr, bool cc=false)
        {
            // Builds the account statement body for GenerateAccount. Rows come from
            // get_account_det, or from get_cc_account_det when cc is set, and are split by
            // currency: each currency gets a caption, a seven-column header, its rows and two
            // totals rows. The dates go in as quoted literals, so the "%" marker GenerateAccount
            // uses for an open bound reaches the database function as the text '%'.
            DB.fun fn = define_db();
          string sql= string.Format(@"select  a.* from 
get_account_det({0}, {1}, '{2}', '{3}') a;", sql_num(p_cus_id), sql_num(comp_id), sql_text(f_date), sql_text(t_date));

            // cc only switches the database function; the arguments and the columns read below
            // stay the same.
            if(cc)
                sql = string.Format(@"select  a.* from 
get_cc_account_det({0}, {1}, '{2}', '{3}') a;", sql_num(p_cus_id), sql_num(comp_id), sql_text(f_date), sql_text(t_date));
            DataTable dt = fn.Get_Data(sql);
            if (dt == null)
                return null;

            float border_w = .1f;
            // set_cell_stype_1 skips padding that is not above zero, so with 0 here the cells keep
            // their default padding.
            float pads_ = 0;
            Font title_f = FontFactory.GetFont("Arial", BaseFont.IDENTITY_H, 12, 1); // 1 , bold
            Font title_f2 = FontFactory.GetFont("Arial", BaseFont.IDENTITY_H, 14, Font.NORMAL, BaseColor.Blue); // blue

            Font col_f = FontFactory.GetFont("Arial", BaseFont.IDENTITY_H, 8, 1); // 1 , bold
            Font value_f = FontFactory.GetFont("Arial", 8, 0);
            Font value_f1 = FontFactory.GetFont("Arial", 8, 0,
              new BaseColor(0, 0, 255));

            BaseColor bkcolor = WebColors.GetRgbColor("#EEEEEE");
            BaseColor border_color = new BaseColor(System.Drawing.Color.Gray);
            string arabic = ConfigurationManager.AppSettings["pdf_font"];
            BaseFont bf = BaseFont.CreateFont(arabic, BaseFont.IDENTITY_H, true);
            string arabic1 = ConfigurationManager.AppSettings["pdf_font_bold"];
            BaseFont bf1 = BaseFont.CreateFont(arabic1, BaseFont.IDENTITY_H, false);

            Chunk c = new Chunk();
            Font header_f = new Font(bf, 10, c.Font.Style, c.Font.Color);
            c.Font = header_f;
            Chunk c1 = new Chunk();
            Font header_f1 = new Font(bf1, 10, c1.Font.Style, c1.Font.Color);
            c1.Font = header_f1;

            // Seven columns at 15/10/10/20/15/10/15: date, document number, document type,
            // details, the two amount columns and the balance.
            PdfPTable itemTable = new PdfPTable(7);
            itemTable.RunDirection = PdfWriter.RUN_DIRECTION_RTL;
            itemTable.HeaderRows = 1;
            // curr_n is the current section's currency; the two totals build up per section and
            // are reset at its end.
            string curr_n = "";
            double total_db = 0;
            double total_cr = 0;

            itemTable.HorizontalAlignment = 0;
            itemTable.WidthPercentage = 100;
            itemTable.SetWidths(new float[] { 15, 10, 10, 20, 15, 10, 15 });



            itemTable.SpacingAfter = 40;
            List <string> curr_list = get_curr_list(dt);
            // One pass over all rows per currency, skipping rows whose curr_name differs, so n
            // currencies mean n passes.
            for (int i = 0; i < curr_list.Count; i++)
            {
                curr_n = curr_list[i].ToString();
                // A blank row and a centred full-width currency caption open each section.
                empty_rows(itemTable, 1);

                Phrase r1 = new Phrase();
                r1.Add(new Chunk("العملة: ", header_f1));
                r1.Add(new Chunk(curr_n, header_f));


                PdfPCell cell_c1 = new PdfPCell(r1);
                cell_c1.Border = 0;
                cell_c1.HorizontalAlignment = 1;
                cell_c1.Colspan = 7;

                itemTable.AddCell(cell_c1);
            

            // The caption cells are added again in every section, so each currency block has its
            // own header row.
            itemTable.DefaultCell.Border = Rectangle.BOX;
                    PdfPCell cell_th1 = new PdfPCell(new Phrase("التاريخ", header_f1));
                    cell_th1.HorizontalAlignment = 0;
                    cell_th1.BackgroundColor = bkcolor;
                    itemTable.AddCell(cell_th1);

                    PdfPCell cell_th2 = new PdfPCell(new Phrase("رقم المستند", header_f1));
                    cell_th2.BackgroundColor = bkcolor;
                    cell_th2.HorizontalAlignment = 1;


                    itemTable.AddCell(cell_th2);

                    PdfPCell cell_th3 = new PdfPCell(new Phrase("نوع المستند", header_f1));
                    cell_th3.BackgroundColor = bkcolor;
                    cell_th3.HorizontalAlignment = 1;


                    itemTable.AddCell(cell_th3);

                    PdfPCell cell_th4 = new PdfPCell(new Phrase("التفاصيل", header_f1));
                    cell_th4.BackgroundColor = bkcolor;
                    cell_th4.HorizontalAlignment = 1;
                    itemTable.AddCell(cell_th4);

                    PdfPCell cell_th5 = new PdfPCell(new Phrase("مدين", header_f1));
                    cell_th5.BackgroundColor = bkcolor;
                    cell_th5.HorizontalAlignment = 1;
                    itemTable.AddCell(cell_th5);

                    PdfPCell cell_th6 = new PdfPCell(new Phrase("دائن", header_f1));
                    cell_th6.BackgroundColor = bkcolor;
                    cell_th6.HorizontalAlignment = 1;
                    itemTable.AddCell(cell_th6);

                    PdfPCell cell_th7 = new PdfPCell(new Phrase("الرصيد", header_f1));
                    cell_th7.BackgroundColor = bkcolor;
                    cell_th7.HorizontalAlignment = 1;

                    itemTable.AddCell(cell_th7);
                    foreach (PdfPCell ccl in itemTable.GetRow(itemTable.Rows.Count - 1).GetCells())
                    {
                        set_cell_stype_1(ccl, border_w, border_color, pads_, bkcolor);

                    }
                    foreach (DataRow item_row in dt.Rows)
                    {
                        if (curr_n == item_row["curr_name"].ToString())
                        {
                        Phrase p = new Phrase();

                        // Convert.ToDateTime accepts a DateTime value or parseable text; the
                        // custom format prints yyyy-MM-dd in any culture.
                        p.Add(new Chunk(Convert.ToDateTime(item_row["date_"]).ToString("yyyy-MM-dd"), header_f));
                        PdfPCell cell14 = new PdfPCell(p);
                        cell14.HorizontalAlignment = 0;
                        itemTable.AddCell(cell14);

                            PdfPCell cell = new PdfPCell(new Phrase(item_row["p_id"].ToString(), header_f));
                            cell.HorizontalAlignment = 1;
                            itemTable.AddCell(cell);

                            cell = new PdfPCell(new Phrase(item_row["doc_type"].ToString(), header_f));
                            cell.HorizontalAlignment = 1;
                            itemTable.AddCell(cell);
                            cell = new PdfPCell(new Phrase(item_row["org_remarks"].ToString(), header_f));
                            cell.HorizontalAlignment = 1;
                            itemTable.AddCell(cell);

                        // Both amounts are parsed with double.Parse, which throws on an empty
                        // value.
                        total_cr += double.Parse(item_row["cr"].ToString());
                            total_db += double.Parse(item_row["db"].ToString());

                            // cr goes in the fifth column and db in the sixth, in the order of the
                            // captions added above. Both go through num_format2, so a zero amount
                            // leaves the cell blank.
                            PdfPCell cell2 = new PdfPCell(new Phrase(num_format2(item_row["cr"].ToString()), header_f));
                            cell2.HorizontalAlignment = 1;
                            itemTable.AddCell(cell2);

                            cell2 = new PdfPCell(new Phrase(num_format2(item_row["db"].ToString()), header_f));
                            cell2.HorizontalAlignment = 1;
                            itemTable.AddCell(cell2);

                            // Running balance as returned by the database function, through
                            // num_format, so a zero still prints.
                            cell2 = new PdfPCell(new Phrase(num_format(item_row["bal"].ToString()), header_f));
                            cell2.HorizontalAlignment = 1;
                            itemTable.AddCell(cell2);
                            

                            foreach (PdfPCell ccl in itemTable.GetRow(itemTable.Rows.Count - 1).GetCells())
                            {
                                set_cell_stype_1(ccl, border_w, border_color, pads_, null);

                            }
                        }
                    }

                    // Totals row: 3 blank columns, the caption, the cr and db totals under their
                    // columns, then 1 blank to reach seven.
                    empty_cells(itemTable, 3);
                    // totals
                    string total_title = "إجمالي العمليات :";

                    PdfPCell cell3 = new PdfPCell(new Phrase(total_title, header_f1));
                    cell3.Border = Rectangle.LEFT_BORDER | Rectangle.RIGHT_BORDER;
                    cell3.HorizontalAlignment = 1;
                    set_cell_stype_1(cell3, border_w, border_color, pads_, bkcolor);
                    itemTable.AddCell(cell3);

                    cell3 = new PdfPCell(new Phrase(num_format(total_cr.ToString()), header_f1));
                    cell3.HorizontalAlignment = 1;
                    cell3.Border = Rectangle.LEFT_BORDER | Rectangle.RIGHT_BORDER;
                    set_cell_stype_1(cell3, border_w, border_color, pads_, null);
                    itemTable.AddCell(cell3);
                    // total db
                    cell3 = new PdfPCell(new Phrase(num_format(total_db.ToString()), header_f1));
                    cell3.HorizontalAlignment = 1;
                    cell3.Border = Rectangle.LEFT_BORDER | Rectangle.RIGHT_BORDER;
                    set_cell_stype_1(cell3, border_w, border_color, pads_, null);
                    itemTable.AddCell(cell3);
                empty_cells(itemTable, 1);

                // total bal
                string bal_title = "";
                    // The balance is total_cr minus total_db; above zero takes the fifth column's
                    // caption, and zero or below the sixth's. Example: cr 500 and db 200 give 300
                    // with the first caption; cr 200 and db 500 give -300 with the second, printed
                    // with its minus sign.
                    double _bal = total_cr - total_db;
                    if (_bal > 0)
                    {
                        bal_title = "مدين";

                    }
                    else
                    {
                        bal_title = "دائن";
                    }
                // Balance row: 3 blank columns, a 3-column cell with caption, amount and currency
                // name, then 1 blank.
                empty_cells(itemTable, 3);
                PdfPCell cell4 = new PdfPCell(new Phrase(bal_title +" "+ num_format(_bal.ToString())+" "+ curr_n, header_f1));
                    set_cell_stype_1(cell4, border_w, border_color, pads_, bkcolor);
                    cell4.HorizontalAlignment = 1;
                    cell4.Colspan = 3;
                    itemTable.AddCell(cell4);
                empty_cells(itemTable, 1);
                // Resets the totals so the next currency section starts from zero.
                total_db = 0;
                total_cr = 0;

                iTextSharp.text.pdf.draw.LineSeparator ls = new iTextSharp.text.pdf.draw.LineSeparator(border_w, 100, border_color, Element.ALIGN_LEFT, 1);

            }
            return itemTable;
            }
        // print daily statement
        public PdfPTable print_daily_details(string p_tr_id
            , string comp_id
            , string user_id
            , DataTable dt_bill_hdr
            )
        {
            // Lists the lines of one entry (bill_id -2 in transactions_v), one table row per line
            // with account, the two amounts, currency and remarks; GenerateDoc calls it when
            // bill_id is "-2".
            DB.fun fn = define_db();
            // cr_amount takes out when in is 1 and db_amount takes it when in is -1, leaving the
            // other at 0, so each line fills one amount column. Example: in -1 and out 50 give
            // cr_amount 0 and db_amount 50.
            string sql = string.Format(@"select a.id id,a.p_id, b.id b_id,b.name::text cus_name,a.date_,a.out amount,
(case when a.in=1 then a.out else 0 end) cr_amount,
(case when a.in=-1 then a.out else 0 end) db_amount
,a.remarks ,c.code_name curr_name,a.p_ref_no,a.tr_type
from transactions_v a,customers b,currency c,companies d 
where (a.cus_id=b.id or a.t_cus_id=b.id)
and b.comp_id=d.id and a.comp_id=d.id
and a.bill_id=-2 
and a.curr_id=c.id
and a.comp_id={0}
and check_user(a.r_user_id,{1})
and a.p_id={2}
 order by a.id", sql_num(comp_id), sql_num(user_id), sql_num(p_tr_id));
             DataTable dt = fn.Get_Data(sql);
            if (dt == null)
                return null;


            float border_w = .1f;
            float pads_ = 5;
            BaseColor bkcolor = WebColors.GetRgbColor("#EEEEEE");
            BaseColor border_color = new BaseColor(System.Drawing.Color.Gray);
            string arabic = ConfigurationManager.AppSettings["pdf_font"];
            BaseFont bf = BaseFont.CreateFont(arabic, BaseFont.IDENTITY_H, true);
            string arabic1 = ConfigurationManager.AppSettings["pdf_font_bold"];
            BaseFont bf1 = BaseFont.CreateFont(arabic1, BaseFont.IDENTITY_H, false);

            Chunk c = new Chunk();
            Font header_f = new Font(bf, 11, c.Font.Style, c.Font.Color);
            c.Font = header_f;
            Chunk c1 = new Chunk();
            Font header_f1 = new Font(bf1, 10, c1.Font.Style, c1.Font.Color);
            c1.Font = header_f1;

            // Five columns at 25/15/15/15/30 percent.
            PdfPTable itemTable = new PdfPTable(5);
            itemTable.RunDirection = PdfWriter.RUN_DIRECTION_RTL;
            itemTable.HorizontalAlignment = 0;
            itemTable.WidthPercentage = 100;
            itemTable.SetWidths(new float[] { 25, 15, 15,15, 30 });
            itemTable.SpacingAfter = 40;
            itemTable.DefaultCell.Border = Rectangle.BOX;
            itemTable.HeaderRows = 1;
            PdfPCell cell_th1 = new PdfPCell(new Phrase("إسم الحساب", header_f1));
            cell_th1.HorizontalAlignment = 0;
            cell_th1.BackgroundColor = bkcolor;
            itemTable.AddCell(cell_th1);
            
            PdfPCell cell_th3 = new PdfPCell(new Phrase("مدين", header_f1));
            cell_th3.BackgroundColor = bkcolor;
            cell_th3.HorizontalAlignment = 1;
            itemTable.AddCell(cell_th3);

            PdfPCell cell_th4 = new PdfPCell(new Phrase("دائن", header_f1));
            cell_th4.BackgroundColor = bkcolor;
            cell_th4.HorizontalAlignment = 1;
            itemTable.AddCell(cell_th4);

            PdfPCell cell_th5 = new PdfPCell(new Phrase("العملة", header_f1));
            cell_th5.BackgroundColor = bkcolor;
            cell_th5.HorizontalAlignment = 1;
            itemTable.AddCell(cell_th5);


            PdfPCell cell_th6 = new PdfPCell(new Phrase("التفاصيل", header_f1));
            cell_th6.BackgroundColor = bkcolor;
            cell_th6.HorizontalAlignment = 1;
            itemTable.AddCell(cell_th6);



            foreach (PdfPCell ccl in itemTable.GetRow(itemTable.Rows.Count - 1).GetCells())
            { 
                set_cell_stype_1(ccl, border_w, border_color, pads_, bkcolor);

            }
           
            

            foreach (DataRow item_row in dt.Rows)
            {

                Phrase p = new Phrase();
                p.Add(new Chunk(item_row["cus_name"].ToString(), header_f));
                PdfPCell cell = new PdfPCell(p);
                cell.HorizontalAlignment = 0;
                cell.PaddingLeft = 10;
                itemTable.AddCell(cell);

                // Amounts go through num_format, so the zero side of a line prints "0" rather than
                // a blank.
                cell = new PdfPCell(new Phrase(num_format(item_row["cr_amount"].ToString()), header_f));
                cell.HorizontalAlignment = 1;
                cell.PaddingLeft = 10;
                itemTable.AddCell(cell);
                cell = new PdfPCell(new Phrase(num_format(item_row["db_amount"].ToString()), header_f));
                cell.HorizontalAlignment = 1;
                cell.PaddingLeft = 10;
                itemTable.AddCell(cell);
                cell = new PdfPCell(new Phrase(item_row["curr_name"].ToString(), header_f));
                cell.HorizontalAlignment = 1;
                cell.PaddingLeft = 10;
                itemTable.AddCell(cell);
                cell = new PdfPCell(new Phrase(item_row["remarks"].ToString(), header_f));
                cell.HorizontalAlignment = 1;
                cell.PaddingLeft = 10;
                itemTable.AddCell(cell);


                foreach (PdfPCell ccl in itemTable.GetRow(itemTable.Rows.Count - 1).GetCells())
                {
                    set_cell_stype_1(ccl, border_w, border_color, pads_, null);

                }
            }
            
            // Two blank full-width rows end the table.
            empty_rows(itemTable, 2);

            return itemTable;

            
        }

        //

        public void empty_cells(PdfPTable itemTable,int colspan)
        {
            // Adds one borderless, empty cell spanning colspan columns. Callers use it to pad a
            // row so that the cells after it fall in the intended columns and the row completes.
            PdfPCell cell_footer1 = new PdfPCell(new Phrase("")) { Border = 0, Colspan = colspan };
            itemTable.AddCell(cell_footer1);
        }
        /// <summary>
        /// Adds rowspan blank rows, each a single borderless cell spanning every column. Unlike
        /// empty_cells, the cell holds a space, so each row carries one line of text.
        /// </summary>
        public void empty_rows(PdfPTable itemTable, int rowspan)
        {
            for(int i = 0; i < rowspan; i++)
            {
                PdfPCell cell_footer1 = new PdfPCell(new Phrase(" ")) { Border = 0, Colspan= itemTable.NumberOfColumns };
                itemTable.AddCell(cell_footer1);
            }
        }
        /// <summary>
        /// Sets border width and colour on a cell. Padding is applied only when above zero and the
        /// background only when not null, so callers pass 0 or null to keep what the cell already
        /// has; caption rows pass the grey background and data rows pass null.
        /// </summary>
        public void set_cell_stype_1(PdfPCell cell,float border_w,BaseColor border_color,float padd_,BaseColor bk_color)
        {
            cell.BorderWidth = border_w;
            cell.BorderColor = border_color;
            if (padd_ > 0)
            {
                cell.Padding = padd_;
            }
            if (bk_color != null)
            {
                cell.BackgroundColor = bk_color;
            }
        }
        // iTextSharp 5's Image.GetInstance(System.Drawing.Image, BaseColor, false), which iTextSharp.LGPLv2.Core only offers for
        // SkiaSharp bitmaps: an RGB image in which every pixel with alpha below 250 takes the given colour.
        private static Image pdf_image(System.Drawing.Image image, BaseColor color)
        {
            // The cast requires a Bitmap; any other Image subclass throws InvalidCastException,
            // which print_header's catch turns into the placeholder logo.
            Bitmap bm = (Bitmap)image;
            int w = bm.Width;
            int h = bm.Height;
            // Three bytes per pixel, rows top to bottom and pixels left to right: the layout that
            // Image.GetInstance(w, h, 3, 8, ...) reads as 8-bit RGB.
            byte[] pixels = new byte[w * h * 3];
            int index = 0;
            for (int j = 0; j < h; j++)
            {
                for (int i = 0; i < w; i++)
                {
                    int argb = bm.GetPixel(i, j).ToArgb();
                    // ToArgb puts alpha in the top byte. Example: 0x80FF0000 (alpha 128) takes the
                    // given colour, which is 238, 238, 238 for the callers' #EEEEEE, while
                    // 0xFF336699 is opaque and keeps 0x33, 0x66, 0x99.
                    bool clear = ((argb >> 24) & 0xff) < 250;
                    pixels[index++] = (byte)(clear ? color.R : (argb >> 16) & 0xff);
                    pixels[index++] = (byte)(clear ? color.G : (argb >> 8) & 0xff);
                    pixels[index++] = (byte)(clear ? color.B : argb & 0xff);
                }
            }
            // The result has no alpha channel, since transparency is already flattened into the
            // colour.
            return Image.GetInstance(w, h, 3, 8, pixels);
        }

        //
        public string get_param(Dictionary<string, string> dictionary, string key_name)
        {
            // Returns the value stored under key_name, matched with the ordinal, case-sensitive
            // string Equals. An absent key leaves the filtered dictionary empty, and First then
            // throws InvalidOperationException.
            string result = 
                dictionary
            .Where(w => w.Key.Equals(key_name))
            .ToDictionary(k => k.Key, v => v.Value).First().Value;

            return result.ToString();
        }
        /// <summary>
        /// Produces the bill PDF and streams it to the client: company banner, bill header strip,
        /// item and totals table, then a footer drawn on the last page. offer_flag and ext_params
        /// pass unchanged to print_bill_header and print_bill_details, and the rows returned
        /// through dt_bill_hdr feed the details table and the footer remark.
        /// </summary>
        public void GenerateInvoice(
            string tr_id, 
            string comp_id,
            string user_id,
            int offer_flag = 0,
            Dictionary<string, string> ext_params =null)
        {
            // A4 with 20-point margins on every side; the PDF is built in memory and sent only
            // after doc.Close.
            Document doc = new Document(PageSize.A4, 20, 20, 20, 20);
            MemoryStream PDFData = new MemoryStream();
            PdfWriter writer1 = PdfWriter.GetInstance(doc, PDFData);
            writer1.RunDirection = PdfWriter.RUN_DIRECTION_RTL;
            BaseColor border_color = new BaseColor(System.Drawing.Color.Gray);


            doc.Open();
            PdfPTable temp_cell_h = print_header(comp_id);
            DataTable dt_bill_hdr;
            // print_bill_header must run before print_bill_details, because its out table is the
            // details method's input.
            PdfPTable temp_cell_bill_hdr = print_bill_header(tr_id, comp_id, user_id, offer_flag, ext_params, out dt_bill_hdr);
            doc.Add(temp_cell_h);

            temp_cell_bill_hdr.SpacingBefore = 10;
            doc.Add(temp_cell_bill_hdr);
            PdfPTable temp_cell_bill_details = print_bill_details(tr_id, offer_flag, ext_params, dt_bill_hdr);
            doc.Add(temp_cell_bill_details);

            PdfContentByte cb = new PdfContentByte(writer1);


            string arabic = ConfigurationManager.AppSettings["pdf_font"];
            // The footer font is not embedded, unlike the table fonts, and is set at 8 point.
            BaseFont bf = BaseFont.CreateFont(arabic, BaseFont.IDENTITY_H, false);
            Chunk c = new Chunk();
            Font header_f = new Font(bf, 8, c.Font.Style, c.Font.Color);
            cb = new PdfContentByte(writer1);
            // Footer drawing goes through DirectContent, which writes on the current page, the
            // last one after the tables are added.
            cb = writer1.DirectContent;
            // Flags 3 and 4 must stay excluded because their queries have no def_remarks column,
            // and flag 7 is excluded as well; for the rest the remark prints when it is not empty.
            if (offer_flag != 3 && offer_flag != 4 && offer_flag != 7 && dt_bill_hdr.Rows[0]["def_remarks"].ToString().Length > 0)
            {

                // Right-aligned at 40 points from the right edge and 20 points above the bottom,
                // below the rule at 30.
                ColumnText.ShowTextAligned(writer1.DirectContent, Element.ALIGN_RIGHT, new Phrase(dt_bill_hdr.Rows[0]["def_remarks"].ToString(), header_f), doc.PageSize.Width - 40f, 20, 0, PdfWriter.RUN_DIRECTION_RTL, 0);
            }

            // A 0.1-point grey rule from x 40 to page width - 40 (555 on A4's 595-point width), 30
            // points above the bottom.
            cb.MoveTo(40, doc.PageSize.GetBottom(30));
            cb.LineTo(doc.PageSize.Width - 40, doc.PageSize.GetBottom(30));
            cb.SetLineWidth(0.1f);
            cb.SetColorStroke(border_color);
            cb.Stroke();

            // Closing finishes the PDF into PDFData; MemoryStream.ToArray still returns the bytes
            // if the writer has closed the stream.
            doc.Close();



            // The download name becomes Invoice-<tr_id>.pdf, for example Invoice-57.pdf.
            DownloadPDF(PDFData, tr_id, "Invoice");
        }
        // print document
        public void GenerateDoc(
            string tr_id, 
            string comp_id,
            string user_id,
            string bill_id)
        {
            // Produces a voucher or journal PDF under the same banner and print_doc_header strip.
            // bill_id "-3" takes the lines from print_doc_details and "-2" from
            // print_daily_details; for "-3" signature captions are drawn at the page bottom,
            // placed by tr_type.
            Document doc = new Document(PageSize.A4, 20, 20, 20, 20);
            MemoryStream PDFData = new MemoryStream();
            PdfWriter writer1 = PdfWriter.GetInstance(doc, PDFData);
            writer1.RunDirection = PdfWriter.RUN_DIRECTION_RTL;
            BaseColor border_color = new BaseColor(System.Drawing.Color.Gray);



            doc.Open();
            PdfPTable temp_cell_h = print_header(comp_id);
            DataTable dt;
            PdfPTable temp_cell_bill_hdr = print_doc_header(tr_id, comp_id, user_id, bill_id, out dt);
            doc.Add(temp_cell_h);

            temp_cell_bill_hdr.SpacingBefore = 10;
            doc.Add(temp_cell_bill_hdr);
            PdfPTable temp_cell_bill_details =null;

            // Only "-3" and "-2" choose a details table; any other bill_id leaves
            // temp_cell_bill_details null.
            if (bill_id == "-3")
            {
                temp_cell_bill_details = print_doc_details(tr_id, comp_id, user_id,dt);
            }
            else
            if (bill_id == "-2")
            {
                temp_cell_bill_details = print_daily_details(tr_id, comp_id, user_id, dt);
            }


                              doc.Add(temp_cell_bill_details);

            PdfContentByte cb = new PdfContentByte(writer1);
            string arabic = ConfigurationManager.AppSettings["pdf_font"];
            BaseFont bf = BaseFont.CreateFont(arabic, BaseFont.IDENTITY_H, false);
            Chunk c = new Chunk();
            Font header_f = new Font(bf, 10, c.Font.Style, c.Font.Color);


            
            cb = new PdfContentByte(writer1);
            cb = writer1.DirectContent;
            // Signature block for bill_id "-3". tr_type 6 gets one cashier caption at the right
            // with a dotted line under it. tr_type 5 gets the cashier caption centred and a
            // receiver caption at the right, each over the dotted line. Captions sit at y 50 and
            // the dots at y 20.
            if (bill_id == "-3")
            {
                if (dt.Rows[0]["tr_type"].ToString() == "6") {


                    Phrase r1 = new Phrase();
                    r1.Add(new Chunk("أمين الصندوق: ", header_f));
                    Phrase r2 = new Phrase();
                    r2.Add(new Chunk("..........................", header_f));

                    ColumnText.ShowTextAligned(writer1.DirectContent, Element.ALIGN_RIGHT, r1, doc.PageSize.Width - 40, 50, 0, PdfWriter.RUN_DIRECTION_RTL, 0);
                    ColumnText.ShowTextAligned(writer1.DirectContent, Element.ALIGN_RIGHT, r2, doc.PageSize.Width - 40, 20, 0, PdfWriter.RUN_DIRECTION_RTL, 0);

                }
                else
                if (dt.Rows[0]["tr_type"].ToString() == "5")
                {
                    Phrase r1 = new Phrase();
                    r1.Add(new Chunk("أمين الصندوق: ", header_f));
                    Phrase r2 = new Phrase();
                    r2.Add(new Chunk("..........................", header_f));


                    // x = page width / 2 centres the text on the page, at 297.5 on A4.
                    ColumnText.ShowTextAligned(writer1.DirectContent, Element.ALIGN_CENTER, r1, doc.PageSize.Width / 2, 50, 0, PdfWriter.RUN_DIRECTION_RTL, 0);
                    ColumnText.ShowTextAligned(writer1.DirectContent, Element.ALIGN_CENTER, r2, doc.PageSize.Width / 2, 20, 0, PdfWriter.RUN_DIRECTION_RTL, 0);

                    r1 = new Phrase();
                    r1.Add(new Chunk("المستلم : ", header_f));

                    ColumnText.ShowTextAligned(writer1.DirectContent, Element.ALIGN_RIGHT, r1, doc.PageSize.Width - 40, 50, 0, PdfWriter.RUN_DIRECTION_RTL, 0);
                    ColumnText.ShowTextAligned(writer1.DirectContent, Element.ALIGN_RIGHT, r2, doc.PageSize.Width - 40, 20, 0, PdfWriter.RUN_DIRECTION_RTL, 0);

                }
            }
       
            // The rule sits 70 points above the bottom, above the signature captions at 50 and 20.
            cb.MoveTo(40, doc.PageSize.GetBottom(70));
            cb.LineTo(doc.PageSize.Width - 40, doc.PageSize.GetBottom(70));
            cb.SetLineWidth(0.1f);
            cb.SetColorStroke(border_color);
            cb.Stroke();



            doc.Close();



            // The download name becomes Doc-<tr_id>.pdf.
            DownloadPDF(PDFData, tr_id, "Doc");
        }
        /// <summary>
        /// Produces the account statement, or with cc the one read from get_cc_account_det. It
        /// builds a title from cus_name and the date bounds, adds a header strip showing only that
        /// title and the per-currency tables from print_account_details, and draws an optional
        /// remark at the page bottom. "%" in f_date or t_date marks an open bound.
        /// </summary>
        public void GenerateAccount(
            string cus_id, 
            string comp_id, 
            string cus_name, 
            string f_date,
            string t_date,
            bool cc=false)
        {
            Document doc = new Document(PageSize.A4, 20, 20, 20, 20);
            MemoryStream PDFData = new MemoryStream();
            PdfWriter writer1 = PdfWriter.GetInstance(doc, PDFData);
            writer1.RunDirection = PdfWriter.RUN_DIRECTION_RTL;

            BaseColor bkcolor = WebColors.GetRgbColor("#EEEEEE");
            BaseColor border_color = new BaseColor(System.Drawing.Color.Gray);
            doc.Open();
            PdfPTable temp_cell_h = print_header(comp_id);
            DataTable dt;
            string sub_title;
            // Title parts by bound: both "%" gives the name only, a set f_date adds a from-date
            // phrase, a set t_date adds a to-date phrase, and both set add both; cc swaps the
            // leading caption.
            if (f_date == "%" && t_date == "%")
            {
                sub_title = (cc? "كشف مركز تكلفة " : "كشف حساب ") + " " + cus_name;
            }
            else if (f_date != "%" && t_date == "%")
            {
                sub_title = (cc ? "كشف مركز تكلفة " : "كشف حساب ") + " " + cus_name + " من تاريخ " + f_date;
            }
            else if (f_date == "%" && t_date != "%")
            {
                sub_title = (cc ? "كشف مركز تكلفة " : "كشف حساب ") + " " + cus_name + " إلى تاريخ " + t_date;
            }
            else if(f_date != "%" && t_date != "%")
            {
                sub_title = (cc ? "كشف مركز تكلفة " : "كشف حساب ") + " " + cus_name + " من تاريخ " + f_date + " إلى تاريخ " + t_date;
            }else
            {
                sub_title = (cc ? "كشف مركز تكلفة " : "كشف حساب ") + " " + cus_name;
            }
            // bill_id "0" makes print_doc_header skip its voucher cells and show sub_title. cus_id
            // fills its id arguments, and the dt it returns is passed on to print_account_details.
            PdfPTable temp_cell_bill_hdr = print_doc_header(cus_id, comp_id, cus_id, "0", out dt, sub_title);
            doc.Add(temp_cell_h);
            temp_cell_bill_hdr.SpacingBefore = 10;
            doc.Add(temp_cell_bill_hdr);

            PdfPTable temp_cell_bill_details = 
                print_account_details(cus_id, comp_id, f_date, t_date, dt,cc);

            doc.Add(temp_cell_bill_details);

            PdfContentByte cb = new PdfContentByte(writer1);
            string arabic = ConfigurationManager.AppSettings["pdf_font"];
            BaseFont bf = BaseFont.CreateFont(arabic, BaseFont.IDENTITY_H, false);
            Chunk c = new Chunk();
            Font header_f = new Font(bf, 10, c.Font.Style, c.Font.Color);


            // totals
            cb = new PdfContentByte(writer1);
            cb = writer1.DirectContent;
            DB.fun fn = define_db();
            // sys_conf row 12 supplies the footer remark, drawn only when it is non-empty.
            string remarks = fn.excute_query("select value_ from sys_conf where id=12");
            if (remarks.Length > 0)
            {
                ColumnText.ShowTextAligned(writer1.DirectContent, Element.ALIGN_RIGHT, new Phrase(remarks, header_f), doc.PageSize.Width - 40, 20, 0, PdfWriter.RUN_DIRECTION_RTL, 0);
            }

            cb.MoveTo(40, doc.PageSize.GetBottom(30));
            cb.LineTo(doc.PageSize.Width - 40, doc.PageSize.GetBottom(30));
            cb.SetLineWidth(0.1f);
            cb.SetColorStroke(border_color);
            cb.Stroke();


            doc.Close();



            // The download name becomes Account-<cus_id>.pdf.
            DownloadPDF(PDFData, cus_id, "Account");



        }
        /// <summary>
        /// Prints a caller-supplied DataTable under the company banner, with title_ as the table's
        /// first row, followed by the same bottom rule as the invoice.
        /// </summary>
        public void GenerateDataTable(
            DataTable dt,
            string title_,
            string comp_id)
        {

            Document doc = new Document(PageSize.A4, 20, 20, 20, 20);
            MemoryStream PDFData = new MemoryStream();
            PdfWriter writer1 = PdfWriter.GetInstance(doc, PDFData);
            writer1.RunDirection = PdfWriter.RUN_DIRECTION_RTL;
            Font title_f = FontFactory.GetFont("Arial",12, 1);
            // 1 , bold
            Font title_f2 = FontFactory.GetFont("Arial",14, Font.NORMAL, BaseColor.Blue); // blue

            Font col_f = FontFactory.GetFont("Arial", 8, 1); // 1 , bold
            Font value_f = FontFactory.GetFont("Arial",8, 0);
            Font value_f1 = FontFactory.GetFont("Arial",8, 0,
                         new BaseColor(0, 0, 255));

            BaseColor bkcolor = WebColors.GetRgbColor("#EEEEEE");
            BaseColor border_color = new BaseColor(System.Drawing.Color.Gray);



            doc.Open();
            PdfPTable temp_cell_h = print_header(comp_id);
            doc.Add(temp_cell_h);
            PdfPTable temp_cell_bill_details = print_dt_details(dt, title_);

            doc.Add(temp_cell_bill_details);

            PdfContentByte cb = new PdfContentByte(writer1);
            string arabic = ConfigurationManager.AppSettings["pdf_font"];
            BaseFont bf = BaseFont.CreateFont(arabic, BaseFont.IDENTITY_H, false);
            Chunk c = new Chunk();
            Font header_f = new Font(bf, 8, c.Font.Style, c.Font.Color);

            // totals
            cb = new PdfContentByte(writer1);
            cb = writer1.DirectContent;
            cb.MoveTo(40, doc.PageSize.GetBottom(30));
            cb.LineTo(doc.PageSize.Width - 40, doc.PageSize.GetBottom(30));
            cb.SetLineWidth(0.1f);
            cb.SetColorStroke(border_color);
            cb.Stroke();


            doc.Close();


            // tr_id "-" joins with the format's own dash, so the download name is <title_>--.pdf.
            DownloadPDF(PDFData, "-", title_);


        }
        // To Download a PDF File when the file is already created.  
        protected void DownloadPDF(MemoryStream PDFData, string tr_id, string file_name)
        {
            // Clears any buffered content and headers, so the response carries only the PDF.
            HttpContext.Current.Response.Clear();
            HttpContext.Current.Response.ClearContent();
            HttpContext.Current.Response.ClearHeaders();
            HttpContext.Current.Response.ContentType = "application/pdf";
            HttpContext.Current.Response.Charset = "";
            // Public cacheability lets browsers and shared caches keep the file.
            HttpContext.Current.Response.Cache.SetCacheability(System.Web.HttpCacheability.Public);
            System.Net.Mime.ContentDisposition contentDisposition = new System.Net.Mime.ContentDisposition();
            contentDisposition.FileName="Invoice.pdf";
            contentDisposition.DispositionType = System.Net.Mime.DispositionTypeNames.Attachment;


            // inline asks the browser to show the PDF rather than save it, under the name
            // file_name-tr_id.pdf.
            HttpContext.Current.Response.AddHeader(
           "Content-Disposition",
           string.Format(
               "inline;filename={0}-{1}.pdf", file_name, tr_id
           )
       );
            // Writes the complete PDF buffer to the response stream.
            HttpContext.Current.Response.OutputStream.Write(
                PDFData.ToArray(),0,
                PDFData.ToArray().Length
            );
            HttpContext.Current.Response.OutputStream.Flush();
            HttpContext.Current.Response.OutputStream.Close();

            // Response.End stops the request by raising ThreadAbortException, so code after a
            // Generate call does not run in that request.
            HttpContext.Current.Response.End();
        }
    }
}
