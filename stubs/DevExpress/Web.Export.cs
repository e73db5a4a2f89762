// Stand-in for DevExpress ASP.NET controls (the grid view's exports: XLS and XLSX through NPOI, the table a PDF link prints): see README.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Web;
using DevExpress.XtraPrinting;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;

namespace DevExpress.Web
{
    // A cell of an export: the value and the text the grid shows for it.
    internal sealed class ExportCell
    {
        public object Value;
        public string Text;
    }

    // What an export holds: the visible data columns' captions, every row (not only the page) and the total summaries
    // (Footer is null when the grid shows no footer).
    internal sealed class ExportTable
    {
        public string[] Captions;
        public List<ExportCell[]> Rows = new List<ExportCell[]>();
        public ExportCell[] Footer;
    }

    public partial class ASPxGridView
    {
        /// <summary>
        /// The export writes the data rows as one flat list in grouped order. Group rows and group
        /// summaries are left out, while the library's grid export keeps the grid's groups.
        /// </summary>
        internal ExportTable ExportTable()
        {
            List<GridViewDataColumn> columns = VisibleLeafColumns().OfType<GridViewDataColumn>().ToList();
            ExportTable table = new ExportTable { Captions = columns.Select(c => c.Caption ?? c.FieldName ?? string.Empty).ToArray() };
            for (int i = 0; i < Data.Count; i++)
            {
                DataRowView row = Data[i];
                table.Rows.Add(columns.Select(c => new ExportCell { Value = RowValue(row, c.FieldName), Text = HttpUtility.HtmlDecode(DisplayText(c, i, RowValue(row, c.FieldName), row)) }).ToArray());
            }
            if (Settings.ShowFooter && TotalSummary.Count > 0)
                table.Footer = columns.Select(c =>
                {
                    List<ASPxSummaryItem> items = TotalSummary.Where(t => t.Visible && (t.ShowInColumn ?? t.FieldName) == (c.FieldName ?? c.Name)).ToList();
                    return new ExportCell { Value = items.Count == 1 ? GetTotalSummaryValue(items[0]) : null, Text = string.Join("\n", items.Select(SummaryText)) };
                }).ToArray();
            return table;
        }

        private string SummaryText(ASPxSummaryItem item)
        {
            object value = GetTotalSummaryValue(item);
            ASPxGridViewSummaryDisplayTextEventArgs e = new ASPxGridViewSummaryDisplayTextEventArgs(item, value,
                string.Format(CultureInfo.InvariantCulture, item.DisplayFormat ?? "{0}", value), -1, false);
            SummaryDisplayText?.Invoke(this, e);
            return e.Text;
        }

        public void ExportXlsToResponse(string fileName) => ExportXlsToResponse(fileName, new XlsExportOptions());
        /// <summary>
        /// Of the export options only SheetName is read, and the XLSX overload below does the same.
        /// Other settings of the library's options, such as TextExportMode, have no effect here.
        /// </summary>
        public void ExportXlsToResponse(string fileName, XlsExportOptions options) =>
            WriteExport(fileName + ".xls", "application/vnd.ms-excel", Workbook(new HSSFWorkbook(), options.SheetName ?? fileName));
        public void ExportXlsxToResponse(string fileName) => ExportXlsxToResponse(fileName, new XlsxExportOptions());
        public void ExportXlsxToResponse(string fileName, XlsxExportOptions options) =>
            WriteExport(fileName + ".xlsx", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", Workbook(new XSSFWorkbook(), options.SheetName ?? fileName));

        // one right-to-left sheet: bold captions, the rows, the summaries in bold; numbers stay numbers in their shown format
        private byte[] Workbook(IWorkbook book, string sheetName)
        {
            ExportTable table = ExportTable();
            ISheet sheet = book.CreateSheet(WorkbookUtil.CreateSafeSheetName(string.IsNullOrEmpty(sheetName) ? "Sheet" : sheetName));
            sheet.IsRightToLeft = true;
            IFont boldFont = book.CreateFont();
            boldFont.IsBold = true;
            Dictionary<string, ICellStyle> styles = new Dictionary<string, ICellStyle>();
            ICellStyle Style(bool bold, string format)
            {
                string key = bold + "|" + format;
                if (!styles.TryGetValue(key, out ICellStyle style))
                {
                    styles[key] = style = book.CreateCellStyle();
                    style.WrapText = true;
                    if (bold) style.SetFont(boldFont);
                    if (format != null) style.DataFormat = book.CreateDataFormat().GetFormat(format);
                }
                return style;
            }
            void Write(int r, ExportCell[] cells, bool bold)
            {
                IRow row = sheet.CreateRow(r);
                for (int c = 0; c < cells.Length; c++)
                {
                    ICell cell = row.CreateCell(c);
                    string format = NumberFormat(cells[c]);
                    if (format != null) cell.SetCellValue(Convert.ToDouble(cells[c].Value, CultureInfo.InvariantCulture));
                    else cell.SetCellValue(cells[c].Text);
                    cell.CellStyle = Style(bold, format);
                }
            }
            Write(0, table.Captions.Select(t => new ExportCell { Text = t }).ToArray(), true);
            for (int r = 0; r < table.Rows.Count; r++) Write(r + 1, table.Rows[r], false);
            if (table.Footer != null) Write(table.Rows.Count + 1, table.Footer, true);
            for (int c = 0; c < table.Captions.Length; c++)
            {
                int width = new[] { table.Captions }.Concat(table.Rows.Concat(new[] { table.Footer }).Where(r => r != null).Select(r => r.Select(x => x.Text).ToArray()))
                    .Max(r => (r[c] ?? string.Empty).Split('\n').Max(l => l.Length));
                sheet.SetColumnWidth(c, Math.Min(width + 2, 80) * 256);
            }
            using (MemoryStream stream = new MemoryStream())
            {
                book.Write(stream);
                return stream.ToArray();
            }
        }

        // the number format of a numeric value whose text shows that number, rounded (grouping and decimals as shown); else null
        private static string NumberFormat(ExportCell cell)
        {
            if (!(cell.Value is decimal || cell.Value is double || cell.Value is float || cell.Value is int || cell.Value is long || cell.Value is short || cell.Value is byte)) return null;
            string text = (cell.Text ?? string.Empty).Trim();
            int point = text.IndexOf('.'), decimals = point < 0 ? 0 : text.Length - point - 1;
            if (!decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal shown)
                || shown != Math.Round(Convert.ToDecimal(cell.Value, CultureInfo.InvariantCulture), decimals, MidpointRounding.AwayFromZero)) return null;
            return (text.Contains(",") ? "#,##0" : "0") + (decimals == 0 ? "" : "." + new string('0', decimals));
        }

        // the file as a download under its (Arabic) name, then the response ends
        private void WriteExport(string fileName, string contentType, byte[] file)
        {
            HttpResponse response = Page.Response;
            response.Clear();
            response.ContentType = contentType;
            string name = Uri.EscapeDataString(fileName);
            response.AddHeader("Content-Disposition", "attachment; filename=\"" + name + "\"; filename*=UTF-8''" + name);
            response.BinaryWrite(file);
            response.End();
        }
    }
}
