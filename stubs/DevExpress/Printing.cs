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
    using DevExpress.XtraPrinting;

    public class PrintableComponentLinkBase : IDisposable
    {
        public PrintableComponentLinkBase() : this(new PrintingSystemBase()) { }
        public PrintableComponentLinkBase(PrintingSystemBase printingSystem) { PrintingSystemBase = printingSystem; }

        public IBasePrintable Component { get; set; }
        public PrintingSystemBase PrintingSystemBase { get; }
        public bool Landscape { get; set; }

        public void CreateDocument() => CreateDocument(false);
        public void CreateDocument(bool buildPagesInBackground) =>
            throw new NotImplementedException("stand-in: PrintableComponentLinkBase.CreateDocument, comes with printing links");
        public void ExportToPdf(Stream stream) =>
            throw new NotImplementedException("stand-in: PrintableComponentLinkBase.ExportToPdf, comes with printing links");
        public void ExportToPdf(Stream stream, PdfExportOptions options) =>
            throw new NotImplementedException("stand-in: PrintableComponentLinkBase.ExportToPdf, comes with printing links");
        public void Dispose() { }
    }
}
