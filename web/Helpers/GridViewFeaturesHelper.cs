using DevExpress.Web;

// Common set-up of the screens' grids, called from their Page_Init.
public static class GridViewFeaturesHelper
{
    // title: the grid's caption (empty: none); list: a document list, whose focused row opens the document
    public static void SetupGlobalGridViewBehavior(ASPxGridView grid, string title, bool list)
    {
        if (!string.IsNullOrEmpty(title))
        {
            grid.Caption = title;
        }
        // Focused rows are only switched on here, never off, so a setting the grid already has is
        // kept.
        if (list)
        {
            grid.SettingsBehavior.AllowFocusedRow = true;
        }
    }
}

namespace Helpers
{
    public static class GridViewFeaturesHelper
    {
        public static void SetupGlobalGridViewBehavior(ASPxGridView grid)
        {
            // global:: reaches the top-level class; unqualified, the name would bind to this
            // same-named class.
            global::GridViewFeaturesHelper.SetupGlobalGridViewBehavior(grid, "", false);
        }
    }
}
