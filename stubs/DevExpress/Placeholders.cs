// Stand-in for DevExpress ASP.NET controls (namespaces the code imports but takes nothing from): only the members Mohaseb calls; see README.
// Each namespace needs one public type for its using directive to compile; the names are unique so they clash with nothing.

namespace DevExpress.Web.Internal { public static class WebInternalNamespace { } }
namespace DevExpress.Web.Rendering { public static class WebRenderingNamespace { } }
namespace DevExpress.Web.Mvc { public static class WebMvcNamespace { } }
namespace DevExpress.Web.ASPxTreeList { public static class WebTreeListNamespace { } }
namespace DevExpress.Web.ASPxSpellChecker { public static class WebSpellCheckerNamespace { } }
namespace DevExpress.Data.Helpers { public static class DataHelpersNamespace { } }
namespace DevExpress.Data.Linq { public static class DataLinqNamespace { } }
namespace DevExpress.Data.Linq.Helpers { public static class DataLinqHelpersNamespace { } }
namespace DevExpress.Printing { public static class PrintingNamespace { } }
namespace DevExpress.Pdf { public static class PdfNamespace { } }
namespace DevExpress.Export.Xl { public static class ExportXlNamespace { } }
namespace DevExpress.XtraGrid { public static class XtraGridNamespace { } }
namespace DevExpress.XtraCharts { public static class XtraChartsNamespace { } }
namespace DevExpress.XtraCharts.Web { public static class XtraChartsWebNamespace { } }
namespace DevExpress.XtraRichEdit.Layout { public static class XtraRichEditLayoutNamespace { } }
