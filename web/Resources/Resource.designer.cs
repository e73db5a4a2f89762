namespace Resources
{
    // Strongly typed access to Resource.resx (the labels of the editors' footer totals), embedded in the site assembly.
    public class Resource
    {
        static readonly System.Resources.ResourceManager manager = new System.Resources.ResourceManager("Resources.Resource", typeof(Resource).Assembly);
        public static string total { get { return manager.GetString("total"); } }
        public static string tax { get { return manager.GetString("tax"); } }
        public static string discount { get { return manager.GetString("discount"); } }
        public static string other_cost { get { return manager.GetString("other_cost"); } }
        public static string net { get { return manager.GetString("net"); } }
    }
}
