namespace Resources
{
    // Strongly typed access to App_GlobalResources/Resource.resx (the labels of the editors' footer totals).
    public class Resource
    {
        static string get(string key)
        {
            return (string)System.Web.HttpContext.GetGlobalResourceObject("Resource", key);
        }
        public static string total { get { return get("total"); } }
        public static string tax { get { return get("tax"); } }
        public static string discount { get { return get("discount"); } }
        public static string other_cost { get { return get("other_cost"); } }
        public static string net { get { return get("net"); } }
    }
}
