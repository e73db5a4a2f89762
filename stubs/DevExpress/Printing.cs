// Stand-in for DevExpress ASP.NET controls (printing/export: DevExpress.XtraPrinting, .XtraPrintingLinks): only the members Mohaseb calls; see README.
using System;
using System.IO;
using DevExpress.Export;

namespace DevExpress.XtraPrinting
{
    // Implemented by what a printable link can print (the grids, the grid exporter).
    public interface IBasePrintable { }

    public class PrintingDocument
    {
        public bool RightToLeftLayout { get; set; }
        public int AutoFitToPagesWidth { get; set; }
    }

    public class PrintingSystemBase : IDisposable
    {
        public PrintingDocument Document { get; } = new PrintingDocument();
        public void Dispose() { }
    }

    public class ExportOptionsBase { }

    public class PdfExportOptions : ExportOptionsBase { }

    public class XlsExportOptions : ExportOptionsBase
    {
        public string SheetName { get; set; }
    }

    public class XlsxExportOptions : ExportOptionsBase
    {
        public string SheetName { get; set; }
    }

    public class XlsExportOptionsEx : XlsExportOptions
    {
        public ExportType ExportType { get; set; }
    }

    public class XlsxExportOptionsEx : XlsxExportOptions
    {
        public ExportType ExportType { get; set; }
    }
}

namespace DevExpress.XtraPrinting.Native
{
    public static class ExportOptionsPropertiesNames { }
}

namespace DevExpress.XtraPrintingLinks
{
    using System.Configuration;
    using System.Linq;
    using DevExpress.Web;
    using DevExpress.XtraPrinting;
    using iTextSharp.text;
    using iTextSharp.text.pdf;

    public class PrintableComponentLinkBase : IDisposable
    {
        private ExportTable table;

        public PrintableComponentLinkBase() : this(new PrintingSystemBase()) { }
        public PrintableComponentLinkBase(PrintingSystemBase printingSystem) { PrintingSystemBase = printingSystem; }

        public IBasePrintable Component { get; set; }
        public PrintingSystemBase PrintingSystemBase { get; }
        public bool Landscape { get; set; }

        // takes the grid's current data (the grid itself, or the grid an exporter names)
        public void CreateDocument() => CreateDocument(false);
        /// <summary>
        /// buildPagesInBackground is ignored and no pages are built: this stub only takes a
        /// snapshot of the grid's export table, and throws when the component is neither a grid nor
        /// an exporter naming one.
        /// </summary>
        public void CreateDocument(bool buildPagesInBackground)
        {
            ASPxGridView grid = Component as ASPxGridView
                ?? (Component is ASPxGridViewExporter exporter ? exporter.NamingContainer?.FindControl(exporter.GridViewID) as ASPxGridView : null);
            table = grid?.ExportTable() ?? throw new InvalidOperationException("no grid to print");
        }

        /// <summary>
        /// The export options, here and in the overload below, are never read, so settings such as
        /// an Excel sheet name or PDF options have no effect, unlike DevExpress.
        /// </summary>
        public void ExportToPdf(Stream stream) => ExportToPdf(stream, new PdfExportOptions());

        // A4 pages, a table with the captions repeated on each page and the summaries last, in the font that the
        // site's setting pdf_font (pdf_font_bold) names; right to left with Arabic shaping when RightToLeftLayout;
        // AutoFitToPagesWidth > 0 scales the text down until the widest row fits the page width
        public void ExportToPdf(Stream stream, PdfExportOptions options)
        {
            if (table == null) CreateDocument();
            PrintingDocument settings = PrintingSystemBase.Document;
            BaseFont regular = BaseFont.CreateFont(ConfigurationManager.AppSettings["pdf_font"], BaseFont.IDENTITY_H, BaseFont.EMBEDDED);
            BaseFont bold = BaseFont.CreateFont(ConfigurationManager.AppSettings["pdf_font_bold"], BaseFont.IDENTITY_H, BaseFont.EMBEDDED);
            Document document = new Document(Landscape ? PageSize.A4.Rotate() : PageSize.A4, 20, 20, 20, 20);
            PdfWriter writer = PdfWriter.GetInstance(document, stream);
            writer.CloseStream = false;
            document.Open();
            const float padding = 3;
            int count = table.Captions.Length;
            float size = 9;
            float[] widths = new float[count];
            for (int c = 0; c < count; c++)
            {
                widths[c] = Width(bold, table.Captions[c], size);
                foreach (ExportCell[] row in table.Rows) widths[c] = Math.Max(widths[c], Width(regular, row[c].Text, size));
                if (table.Footer != null) widths[c] = Math.Max(widths[c], Width(bold, table.Footer[c].Text, size));
            }
            float available = document.PageSize.Width - document.LeftMargin - document.RightMargin, space = 2 * padding + 2;
            // Any AutoFitToPagesWidth above zero fits the table to one page width, never below 4
            // points; in DevExpress the value is the number of pages the width is spread over.
            // Example: 5 columns, 555 points available, space 8 leaves 515 for text; text widths
            // summing to 1030 at 9 points give size 9 × 515 / 1030 = 4.5.
            if (settings.AutoFitToPagesWidth > 0 && widths.Sum() > 0 && widths.Sum() + count * space > available) size = Math.Max(4, size * (available - count * space) / widths.Sum());
            widths = widths.Select(w => w * size / 9 + space).ToArray();
            if (count == 0) document.Add(new Paragraph(" "));
            else
            {
                // the widths go from the left, the cells of a right-to-left table from the right; a header alone (no rows) is a plain row
                PdfPTable pdf = new PdfPTable(settings.RightToLeftLayout ? widths.Reverse().ToArray() : widths) { WidthPercentage = 100, HeaderRows = table.Rows.Count > 0 ? 1 : 0 };
                pdf.RunDirection = settings.RightToLeftLayout ? PdfWriter.RUN_DIRECTION_RTL : PdfWriter.RUN_DIRECTION_LTR;
                void Add(string text, BaseFont font, BaseColor background)
                {
                    PdfPCell cell = new PdfPCell(new Phrase(text ?? string.Empty, new Font(font, size))) { Padding = padding, RunDirection = pdf.RunDirection };
                    if (background != null) cell.BackgroundColor = background;
                    pdf.AddCell(cell);
                }
                foreach (string caption in table.Captions) Add(caption, bold, new BaseColor(230, 230, 230));
                foreach (ExportCell[] row in table.Rows) foreach (ExportCell cell in row) Add(cell.Text, regular, null);
                if (table.Footer != null) foreach (ExportCell cell in table.Footer) Add(cell.Text, bold, new BaseColor(245, 245, 245));
                document.Add(pdf);
            }
            document.Close();
        }

        private static float Width(BaseFont font, string text, float size) =>
            (text ?? string.Empty).Split('\n').Max(line => font.GetWidthPoint(line, size));

        public void Dispose() { }
    }
}
