using System.Web.Optimization;

public class BundleConfig
{
    // the site's own client script, rendered by the masters
    public static void RegisterBundles(BundleCollection bundles)
    {
        // Pages render this bundle by its virtual path, so keep the two in step.
        bundles.Add(new ScriptBundle("~/bundles/mohaseb").Include("~/Scripts/mohaseb.js"));
    }
}
