// Stand-in for System.Web.Optimization: the bundle table that BundleConfig fills (no minification).
using System.Collections.Generic;

namespace System.Web.Optimization
{
    public class Bundle
    {
        public Bundle(string virtualPath) { Path = virtualPath; }
        public string Path { get; private set; }
        public List<string> Files { get; } = new List<string>();

        /// <summary>
        /// Paths are stored as given; the real Include expands {version} and * wildcards.
        /// </summary>
        public Bundle Include(params string[] virtualPaths)
        {
            Files.AddRange(virtualPaths);
            return this;
        }
    }

    public class ScriptBundle : Bundle
    {
        public ScriptBundle(string virtualPath) : base(virtualPath) { }
    }

    public class BundleCollection : List<Bundle> { }

    public static class BundleTable
    {
        public static BundleCollection Bundles { get; } = new BundleCollection();
    }
}

namespace System.Web.Optimization
{
    // the script tags of a bundle's files, as the debug mode of System.Web.Optimization renders them
    public static class Scripts
    {
        /// <summary>
        /// A path naming no bundle renders nothing here, and files are never combined or minified.
        /// </summary>
        public static IHtmlString Render(params string[] paths)
        {
            Text.StringBuilder tags = new Text.StringBuilder();
            foreach (string path in paths)
                foreach (Bundle bundle in BundleTable.Bundles)
                    if (bundle.Path == path)
                        foreach (string file in bundle.Files) tags.AppendLine("<script src=\"" + VirtualPathUtility.ToAbsolute(file) + "\"></script>");
            return new HtmlString(tags.ToString());
        }
    }
}
