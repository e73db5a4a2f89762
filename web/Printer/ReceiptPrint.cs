/*
 * Renders receipts and repeated QR labels on a printer through System.Drawing.Printing, drawing in
 * millimetres down a single page. ReceiptPrint's public methods store their arguments in fields
 * and then pass a drawing routine to PrintBase.Print. Print builds a PrintDocument, works out the
 * printable width and starts printing, and the PrintPage handler switches the page unit to
 * millimetres before calling that routine. The routines read header, bill and remark data from the
 * object returned by ControlBase.define_db. They stack text rows by adding each height returned by
 * DrawTextColumns to a running y, and they resize images into files on disk before drawing them
 * back from those files. The static page_width is shared by every instance and holds the last
 * printer's width in hundredths of an inch.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;

namespace Printer
{
    /// <summary>
    /// Carries the drawing routine and the width in millimetres from Print to the PrintPage
    /// callback, so a subclass only supplies a routine that draws on a Graphics.
    /// </summary>
    public abstract class PrintBase
    {
        /// <summary>
        /// Set by Print before printing starts and invoked from PrintPage; the routine it points to
        /// reads whatever fields the subclass set beforehand.
        /// </summary>
        protected Action<Graphics> print;
        /// <summary>
        /// Printable width in millimetres, matching the page unit set in PrintPage; DrawTextColumns
        /// and Draw_line treat it as the full line width.
        /// </summary>
        protected float width;
        /// <summary>
        /// Static, so every instance and ReceiptPrint's sizing code see the width of whichever
        /// printer was used last; kept in hundredths of an inch, the unit of PrintableArea.
        /// </summary>
        public static int page_width = 0;
        protected void Print(string printerName, Action<Graphics> print)
        {
            this.print = print;

            PrintDocument pd = new PrintDocument();
            pd.PrinterSettings.PrinterName = printerName;
            // pd.Print raises PrintPage on the calling thread, and HasMorePages is never set, so
            // one page is printed per call.
            pd.PrintPage += PrintPage;
            // PrintableArea is in hundredths of an inch, and multiplying by 0.2539993 gives
            // millimetres, so 283 becomes about 71.9 mm.
            width = pd.DefaultPageSettings.PrintableArea.Width * 2.539993f / 10;
            page_width = (int)pd.DefaultPageSettings.PrintableArea.Width;
            if (page_width == 0) { page_width = pd.DefaultPageSettings.PaperSize.Width; width = page_width * 2.539993f / 10; }   // Mono leaves the printable area of a CUPS printer empty: the paper's width

            try
            {
                // Any exception raised while printing is written to the console and not rethrown,
                // so callers cannot tell whether printing succeeded.
                pd.Print();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

        }

        private void PrintPage(object sender, PrintPageEventArgs e)
        {
            Graphics g = e.Graphics;
            // This must be set before the routine runs, because every coordinate and width the
            // subclass passes is in millimetres.
            g.PageUnit = GraphicsUnit.Millimeter;
            print(g);
        }

        /// <summary>
        /// Lays the columns out left to right, each width * RelativeWidth wide, so shares that sum
        /// to 1 fill the line; each column gets its own font, created and disposed in turn.
        /// </summary>
        protected float DrawTextColumns(Graphics g, float y, params TextColumn[] textColumns)
        {
            float maxY = 0;
            float startX = 0;
                foreach (var column in textColumns)
                {
                    using (var font = new Font(FontFamily.GenericSansSerif, column.FontSize, FontStyle.Regular))
                    {
                        // A layout height of 0 leaves the height unbounded, so long text wraps
                        // inside the column and the measured height grows with each wrapped line.
                        SizeF textSize = g.MeasureString(column.Text, font, new SizeF(width * column.RelativeWidth, 0));
                        if (maxY < textSize.Height)
                            maxY = textSize.Height;
                    // NoClip lets glyphs that spill past the rectangle still appear.
                    g.DrawString(column.Text, font, Brushes.Black, new RectangleF(startX, y, width * column.RelativeWidth, textSize.Height),
                    new StringFormat { Alignment = column.Alignment, FormatFlags = StringFormatFlags.NoClip });
                        startX += width * column.RelativeWidth;
                    }
                }
                // Returns the tallest column so the caller can move y past the whole row; an empty
                // column list returns 0.
                return maxY;
        }

        /// <summary>
        /// Draws the image file at its native physical size, with the top-left corner truncated to
        /// whole millimetres; it returns image.Height in pixels rather than the drawn height, and
        /// Print_BILL ignores the result.
        /// </summary>
        protected float DrawQR_code(Graphics g, float x, float y, string bitmap_path)
        {
            float imgHeight = 0;

            using (System.Drawing.Image image = System.Drawing.Image.FromFile(bitmap_path))
            {
                imgHeight = image.Height;
                g.DrawImage(image, (int)x, (int)y, image.Width * 25.4f / image.HorizontalResolution, image.Height * 25.4f / image.VerticalResolution);   // its own size in millimetres, as GDI+ draws it at a point
                image.Dispose();
            }


            return imgHeight;
        }


        /// <summary>
        /// Draws the same way as DrawQR_code but returns the drawn height in millimetres, which
        /// Print_BARCODE uses to step between rows; a 157-pixel-high image at 96 dpi returns about
        /// 41.5 mm.
        /// </summary>
        protected float DrawQR_code_(Graphics g, float x, float y, string bitmap_path)
        {
            float imgHeight = 0;

            using (System.Drawing.Image image = System.Drawing.Image.FromFile(bitmap_path))
            {
                imgHeight = image.Height * 25.4f / image.VerticalResolution;   // the height drawn, in millimetres
                g.DrawImage(image, (int)x, (int)y, image.Width * 25.4f / image.HorizontalResolution, image.Height * 25.4f / image.VerticalResolution);   // its own size in millimetres, as GDI+ draws it at a point
                image.Dispose();
            }


            return imgHeight;
        }

        /// <summary>
        /// Draws a 0.25 mm rule across the full width and returns y unchanged, so the row cursor
        /// does not move and callers add their own gaps.
        /// </summary>
        protected float Draw_line(Graphics g, float y)
        {
            Pen blackPen = new Pen(Color.Black, 0.25f);
            g.DrawLine(blackPen, 0, y, width, y);
            return y;
        }
    }

    public class ReceiptPrint : PrintBase
    {
        // tr_type 1=فاتورة 2=طلبية
        public void Print(string printerName, string tr_id, int tr_type, string comp_id, string qr_path, string folder_path)
        {
            // These fields must be set before the base Print call, because Print_BILL reads them
            // inside pd.Print during the PrintPage callback; a tr_type other than 1 or 2 prints
            // nothing.
            this.tr_id = tr_id;
            this.comp_id = comp_id;
            this.qr_path = qr_path;
            this.folder_path = folder_path;

            if (tr_type == 1 || tr_type == 2)
            {
                Print(printerName, Print_BILL);
            }
            
        }

        /// <summary>
        /// Leaves tr_id and comp_id as they were, since Print_BARCODE reads only qr_path and
        /// folder_path.
        /// </summary>
        public void Print_barcode(string printerName, string qr_path, string folder_path)
        {           
            this.qr_path = qr_path;
            this.folder_path = folder_path;          

            Print(printerName, Print_BARCODE);
        }

        /// <summary>
        /// Per-job values passed from the public methods to the drawing routines; a qr_path of "0"
        /// means there is no QR image.
        /// </summary>
        string tr_id, comp_id, qr_path, folder_path;
        static float fnt_h1 = 11;
        /// <summary>
        /// Font sizes are read from app settings once, when the type initializes, so a missing or
        /// unparsable setting makes the first use of ReceiptPrint throw; float.Parse follows the
        /// current culture's decimal separator.
        /// </summary>
        static float fnt_h = float.Parse(System.Configuration.ConfigurationManager.AppSettings["thr_font_h"]);
        static float fnt_s = float.Parse(System.Configuration.ConfigurationManager.AppSettings["thr_font_s"]);
        static float fnt_s2 = float.Parse(System.Configuration.ConfigurationManager.AppSettings["thr_font_s2"]);

        float no_char;

        /// <summary>
        /// to get how many characters in line to print the length of line of chr input 
        /// </summary>
        /// <returns></returns>
        private string get_line_char(string chr, Graphics g)
        {
            // Divides page_width by the drawn width of one chr, and the loop then appends chr
            // while i < no_char / 2; with page_width 283 and a 2 mm character, no_char is 141.5
            // and chr is repeated 71 times.
            no_char = PrintBase.page_width / g.MeasureString(chr, new Font(FontFamily.GenericSansSerif, fnt_s, FontStyle.Regular)).Width;

            string cc = "";
            for (int i = 0; i < no_char / 2; i++)
            {
                cc += (chr);
            }
            return cc;//return last string
        }

        /// <summary>
        /// byte-> image
        /// </summary>
        public System.Drawing.Bitmap ByteArrayToImage(byte[] byteArrayIn)
        {
            // Decodes the bytes into a new Bitmap that the caller owns and must dispose.
            using (MemoryStream ms = new MemoryStream(byteArrayIn))
            {
                System.Drawing.Bitmap returnImage = new System.Drawing.Bitmap(ms);
                return returnImage;
            }
       
        }
        private void Print_BILL(Graphics g)
        {
            // y is the top of the next row in millimetres; each DrawTextColumns result is added to
            // it so that rows stack without overlapping.
            float y = 0;            

            DB.fun f2 =  mohaseb.ControlBase.define_db();
            // Gap in millimetres inserted between blocks, read from app settings on every print.
            float thr_empty_line = float.Parse(System.Configuration.ConfigurationManager.AppSettings["thr_empty_line"]);

            ///2nd row-date & bill cde & Logo

            System.Data.DataTable dt_h = f2.header_info(comp_id);
            // Without a header row, the logo, company lines and tax number are skipped and
            // printing continues with the bill.
            if (dt_h != null && dt_h.Rows.Count > 0)
            {
                byte[] logoByteArray = dt_h.Rows[0]["logo"] as byte[];

                 
                if (logoByteArray != null)
                {
                    System.Drawing.Bitmap logoImage_ = ByteArrayToImage(logoByteArray);



                    // page_width is an int, so (page_width * 3) / 4 uses integer division: 283
                    // gives 212, not 212.25, and the box is square.
                    float maxWidth = ((PrintBase.page_width * 3) / 4);//width * 3
                    float maxHeight = ((PrintBase.page_width * 3) / 4);//width * 3

                    // Scale that fits the logo inside the box while keeping its aspect ratio; a
                    // 400×200 logo in a 212 box gets min(0.53, 1.06) = 0.53, becomes 212×106 and
                    // is centred 53 pixels down.
                    float ratio = Math.Min(maxWidth / logoImage_.Width, maxHeight / logoImage_.Height);

                    int newWidth = (int)(logoImage_.Width * ratio);
                    int newHeight = (int)(logoImage_.Height * ratio);


                    System.Drawing.SolidBrush sb = new System.Drawing.SolidBrush(System.Drawing.Color.Transparent); /*for bk ground become transparent*/

                    System.Drawing.Bitmap resized_img = new System.Drawing.Bitmap((int)maxWidth, (int)maxHeight);//the box the image is centred in
                    System.Drawing.Graphics graph = System.Drawing.Graphics.FromImage(resized_img);
                    graph.FillRectangle(sb, new RectangleF(0, 0, maxWidth, maxHeight));
                    graph.DrawImage(logoImage_, (((int)maxWidth - newWidth) / 2), (((int)maxHeight - newHeight) / 2), newWidth, newHeight);// draw image with specific attribute
                    graph.Dispose();    // Dispose the Graphics object

                    
                    // The logo reaches the page through a file that DrawQR_code reloads from
                    // folder_path, so that folder must accept writes, and each print overwrites
                    // the same name.
                    resized_img.Save(folder_path+ "logo.jpg");
                    resized_img.Dispose(); // Dispose the resized image
                    logoImage_.Dispose();
                    // Placed one eighth of the width in from the left edge.
                    DrawQR_code(g, (int)width/8, y, folder_path+ "logo.jpg");

                    // y is assigned rather than added to, so the rows below start three quarters
                    // of the width down whatever the logo's drawn height.
                    y = width * 3 / 4;
                }
                

                // The heading line appears only when a QR image is given.
                if (!qr_path.Equals("0"))
                {
                    y += DrawTextColumns(g, y, new TextColumn("فاتورة ضريبية مبسطة", 1, StringAlignment.Center, fnt_h));
                    y += thr_empty_line;
                }

                y += DrawTextColumns(g, y, new TextColumn(dt_h.Rows[0]["name"].ToString(), 1, StringAlignment.Center, fnt_h));
                y += DrawTextColumns(g, y, new TextColumn(dt_h.Rows[0]["address"].ToString(), 1, StringAlignment.Center, fnt_h));
                y += DrawTextColumns(g, y, new TextColumn(dt_h.Rows[0]["gsm"].ToString(), 1, StringAlignment.Center, fnt_h));
                // The tax number also needs more than one character and a QR image before it
                // prints.
                if (dt_h.Rows[0]["tax_no"] != null && dt_h.Rows[0]["tax_no"].ToString().Length > 1 && !qr_path.Equals("0"))
                {
                    // The value sits in the left half and its label in the right half, both
                    // right-aligned, the same value-then-label order used in the rows below.
                    y += DrawTextColumns(g, y, new TextColumn(dt_h.Rows[0]["tax_no"].ToString(), 0.5f, StringAlignment.Far, fnt_s), new TextColumn(":الرقم الضريبي", 0.5f, StringAlignment.Far, fnt_h));

                }
            }
            y += thr_empty_line;


            //3rd row:invoice no&date   
            System.Data.DataTable dt_bill = f2.get_bill_info2(tr_id);
            System.Data.DataTable dt_bill2 = f2.get_bill_info(tr_id);
            // An empty or missing result from either bill query ends the routine, so only the
            // header prints and no items or totals follow.
            if (dt_bill2 == null || dt_bill2.Rows.Count == 0 || dt_bill == null || dt_bill.Rows.Count == 0)
                return;
            if (dt_bill != null && dt_bill.Rows.Count > 0)
            {
                // dt_bill2 has one row per item, and its first row also supplies the bill number,
                // the date and the f4 text.
                string bill_no = dt_bill2.Rows[0]["f2"].ToString();
                string dte = dt_bill2.Rows[0]["f3"].ToString();
                string tbl = dt_bill2.Rows[0]["f4"].ToString();
                //
                string tm =dt_bill.Rows[0]["time_"].ToString();
                // When f5 is "1" the fixed marker text is prefixed; f7 and f11 are then joined
                // with '#'.
                string re = (dt_bill.Rows[0]["f5"].ToString() == "1" ? "مرتجع#" : "") + dt_bill.Rows[0]["f7"].ToString() + "#" +dt_bill2.Rows[0]["f11"].ToString();
                //                
                y += DrawTextColumns(g, y, new TextColumn(re, 1, StringAlignment.Center, fnt_s));
                //
                if (width > 49)
                {
                    // Above 49 mm the date and number share one line split 60/40; narrower widths
                    // give each its own line of value and label halves, so 71.9 mm uses one line
                    // and 47 mm uses two.
                    y += DrawTextColumns(g, y, new TextColumn(dte + ": التاريخ", 0.60f, StringAlignment.Far, fnt_s), new TextColumn(bill_no + " :رقم الفاتورة", 0.40f, StringAlignment.Far, fnt_s));
                }
                else
                {
                    y += DrawTextColumns(g, y, new TextColumn(dte, 0.50f, StringAlignment.Far, fnt_s), new TextColumn(":التاريخ", 0.50f, StringAlignment.Far, fnt_h));
                    y += DrawTextColumns(g, y, new TextColumn(bill_no, 0.50f, StringAlignment.Far, fnt_s), new TextColumn(":رقم الفاتورة", 0.50f, StringAlignment.Far, fnt_h));
                }
                

                y += DrawTextColumns(g, y, new TextColumn(tm, 0.50f, StringAlignment.Far, fnt_s), new TextColumn(":الوقت", 0.50f, StringAlignment.Far, fnt_h));
                y += DrawTextColumns(g, y, new TextColumn(tbl, 1, StringAlignment.Center, fnt_s));

                y += thr_empty_line;
                Draw_line(g, y);
                //4th row:product title
                y += DrawTextColumns(g, y, new TextColumn("المجموع", 0.25f, StringAlignment.Near, fnt_h),
                                            new TextColumn("السعر", 0.25f, StringAlignment.Near, fnt_h),
                                            new TextColumn("الكمية", 0.20f, StringAlignment.Near, fnt_h),

                                            new TextColumn("الصنف", 0.30f, StringAlignment.Far, fnt_h));

                //5th row:product 
                string item_name;
                // The shares 0.25, 0.25, 0.20 and 0.30 repeat the header's so each value sits
                // under its label; at 71.9 mm they are about 18, 18, 14.4 and 21.6 mm wide.
                for (int i = 0; i < dt_bill2.Rows.Count; i++)
                {
                    // The f13 prefix and its trailing space are left out when it is null or a
                    // single dot.
                    item_name = (dt_bill2.Rows[i]["f13"] == null || dt_bill2.Rows[i]["f13"].ToString() == "." ? "" : dt_bill2.Rows[i]["f13"].ToString()+" ") + dt_bill2.Rows[i]["f5"].ToString() + dt_bill2.Rows[i]["f15"].ToString();
                    y += DrawTextColumns(g, y, new TextColumn(dt_bill2.Rows[i]["f7"].ToString(), 0.25f, StringAlignment.Near, fnt_s),

                                                       new TextColumn(dt_bill2.Rows[i]["f14"].ToString(), 0.25f, StringAlignment.Near, fnt_s),
                                                       new TextColumn(dt_bill2.Rows[i]["f6"].ToString(), 0.20f, StringAlignment.Near, fnt_s),

                                                       new TextColumn(item_name, 0.30f, StringAlignment.Far, fnt_s));

                }
            }

            /////** 6 bill footer **/////

            y+= thr_empty_line;

            y += thr_empty_line;
            // The rule is drawn after two gaps, separating the items from the totals.
            Draw_line(g, y);

            //6th row:price
            y += DrawTextColumns(g, y, new TextColumn(dt_bill.Rows[0]["total"].ToString(), 0.7f, StringAlignment.Far, fnt_s),
                            new TextColumn(" :الإجمالي ", 0.3f, StringAlignment.Far, fnt_h));

            // Discount and tax rows print only when their text is not exactly "0"; the test
            // compares strings, not numbers.
            if(dt_bill.Rows[0]["d_amount"].ToString()!="0")
                y += DrawTextColumns(g, y, new TextColumn(dt_bill.Rows[0]["d_amount"].ToString(), 0.7f, StringAlignment.Far, fnt_s),
                            new TextColumn(" :الخصم ", 0.3f, StringAlignment.Far, fnt_s));
            if (dt_bill.Rows[0]["tax_amount"].ToString() != "0")
                y += DrawTextColumns(g, y, new TextColumn(dt_bill.Rows[0]["tax_amount"].ToString(), 0.7f, StringAlignment.Far, fnt_s),
                            new TextColumn(" :الضريبة ", 0.3f, StringAlignment.Far, fnt_s));
            // The net row prints only when its text differs from the total's text.
            if (dt_bill.Rows[0]["total"].ToString() != dt_bill.Rows[0]["amount"].ToString())
                y += DrawTextColumns(g, y, new TextColumn(dt_bill.Rows[0]["amount"].ToString(), 0.7f, StringAlignment.Far, fnt_s),
                                  new TextColumn(" :الصافي ", 0.3f, StringAlignment.Far, fnt_h));

            y += thr_empty_line;
            y += thr_empty_line;
            // When the remarks from the database are non-empty they print here, and they also
            // decide whether the closing line at the end is drawn.
            string s = f2.get_thermal_remarks();
            if (s != null && s.Length > 0)
            {
                y += DrawTextColumns(g, y, new TextColumn(s, 1, StringAlignment.Center, fnt_s2));
            }
           
            y += thr_empty_line;
            y += thr_empty_line;

            //
            if (!qr_path.Equals("0"))
            {
                // The QR image is resized into the same square box as the logo and saved beside
                // the source with "_.png" in place of ".png", so q.png becomes q_.png, and is then
                // drawn from that file.
                System.Drawing.Image image = new System.Drawing.Bitmap(qr_path);

                float maxWidth = ((PrintBase.page_width * 3) / 4);//width * 3
                float maxHeight = ((PrintBase.page_width * 3) / 4);//width * 3

                float ratio = Math.Min(maxWidth / image.Width, maxHeight / image.Height);

                int newWidth = (int)(image.Width * ratio);
                int newHeight = (int)(image.Height * ratio);

                
                System.Drawing.SolidBrush sb = new System.Drawing.SolidBrush(System.Drawing.Color.Transparent); /*for bk ground become transparent*/

                System.Drawing.Bitmap resized_img = new System.Drawing.Bitmap((int)maxWidth, (int)maxHeight);//the box the image is centred in
                System.Drawing.Graphics graph = System.Drawing.Graphics.FromImage(resized_img);
                graph.FillRectangle(sb, new RectangleF(0, 0, maxWidth, maxHeight));
                graph.DrawImage(image, (((int)maxWidth - newWidth) / 2), (((int)maxHeight - newHeight) / 2), newWidth, newHeight);// draw image with specific attribute
                graph.Dispose();    // Dispose the Graphics object


                resized_img.Save(qr_path.Replace(".png", "_.png"));
                resized_img.Dispose(); // Dispose the resized image
                image.Dispose();

                // y does not advance by the QR image's height; only the two empty-line gaps follow
                // it.
                DrawQR_code(g, (int)width/8, y, qr_path.Replace(".png", "_.png"));
            }
            y += thr_empty_line;
            y += thr_empty_line;

            if (s != null && s.Length > 0)
            {
                y += DrawTextColumns(g, y, new TextColumn("\u001bi", 1, StringAlignment.Center, fnt_s2));
            }
                
        }

        /// <summary>
        /// Prints thr_cells_cnt copies of the QR image in a grid of cells, thr_each_row per row,
        /// dropping to a new row when that count is reached or when x passes the printable width.
        /// </summary>
        private void Print_BARCODE(Graphics g)
        {
            DB.fun f =  mohaseb.ControlBase.define_db();
            float x_each_row = float.Parse(System.Configuration.ConfigurationManager.AppSettings["thr_each_row"]);
            float cells_cnt = float.Parse(System.Configuration.ConfigurationManager.AppSettings["thr_cells_cnt"]);

            float cell_w = float.Parse(System.Configuration.ConfigurationManager.AppSettings["thr_cell_w"]);
            float cell_h = float.Parse(System.Configuration.ConfigurationManager.AppSettings["thr_cell_h"]);
            float cell_padding = float.Parse(System.Configuration.ConfigurationManager.AppSettings["thr_cell_padding"]);
            //
            cell_padding = cell_padding / 2;
            //
            cell_w = (cell_w / 2.539993f) * 10;
            // Each size is divided by 2.539993 and multiplied by 10, the inverse of the conversion
            // in Print; a cell_w of 40 becomes about 157.5, and a padding of 4, halved to 2,
            // becomes about 7.87.
            cell_h = (cell_h / 2.539993f) * 10;
            cell_padding = (cell_padding / 2.539993f) * 10;
            //
            float cell_y = cell_padding;//1fst row
            // Both coordinates start one converted padding in from the page's top-left corner.
            float cell_x = cell_padding;
            //
            if (!qr_path.Equals("0"))
            {
                System.Drawing.Image image = new System.Drawing.Bitmap(qr_path);

                // The resized bitmap is cell_w by cell_h pixels, truncated to whole numbers, with
                // the QR image centred and its aspect ratio kept.
                float maxWidth = cell_w;
                float maxHeight = cell_h;

                float ratio = Math.Min(maxWidth / image.Width, maxHeight / image.Height);

                int newWidth = (int)(image.Width * ratio);
                int newHeight = (int)(image.Height * ratio);

                System.Drawing.SolidBrush sb = new System.Drawing.SolidBrush(System.Drawing.Color.Transparent); /*for bk ground become transparent*/

                // Logs the box size, scale, source size and page_width to the database on every
                // run.
                f.insert_log( "w=" + maxWidth.ToString() + ":" + newWidth.ToString() + ":" + ratio.ToString() + ":" + image.Width.ToString() + ":" + image.Height.ToString() + ",h=" + maxHeight.ToString() + ":" + newHeight.ToString()+ "#"+ PrintBase.page_width.ToString());   
                //

                System.Drawing.Bitmap resized_img = new System.Drawing.Bitmap((int)maxWidth, (int)maxHeight);//the box the image is centred in

                // Create a Graphics object from the Bitmap
                System.Drawing.Graphics graph = System.Drawing.Graphics.FromImage(resized_img);
                graph.FillRectangle(sb, new RectangleF(0, 0, maxWidth, maxHeight));
                graph.DrawImage(image, (((int)maxWidth - newWidth) / 2), (((int)maxHeight - newHeight) / 2), newWidth, newHeight);// draw image with specific attribute

                // Dispose the Graphics object
                graph.Dispose();
                // Save the resized image
                resized_img.Save(qr_path.Replace(".png", "_.png"));
                // Dispose the resized image
                resized_img.Dispose();
                image.Dispose();

                //
                for (int i = 0; i < cells_cnt; i++)
                {
                    // Returns the drawn height in millimetres; x then advances by that height
                    // times the cell's width-to-height ratio, plus padding, which is the drawn
                    // cell width.
                    float drawn_h = DrawQR_code_(g, cell_x, cell_y, qr_path.Replace(".png", "_.png"));   // the cell as drawn, in millimetres
                    f.insert_log("y=" + cell_y.ToString());
                    //
                    cell_x += drawn_h * cell_w / cell_h + cell_padding;
                    //
                    if ((i + 1) % x_each_row == 0)
                    {
                        // After every thr_each_row cells, x returns to the left edge and y drops
                        // by one drawn height plus padding; with a value of 3 this happens at i =
                        // 2, 5 and 8.
                        cell_x = cell_padding;
                        //
                        cell_y += drawn_h + cell_padding;
                    }
                    if (cell_x > width)//next line
                    {
                        // A cell that would start past the width also wraps, so narrow paper gets
                        // fewer cells per row than thr_each_row.
                        cell_x = cell_padding;
                        //
                        cell_y += drawn_h + cell_padding;
                    }
                }
            }

                // Runs even when qr_path is "0", in which case the job prints only this line at
                // the padding offset.
                cell_y += DrawTextColumns(g, cell_y, new TextColumn("\u001bi", 1, StringAlignment.Center, fnt_s2));
            
        }
    }
}
