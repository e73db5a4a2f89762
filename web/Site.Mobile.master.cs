using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Mohaseb
{
    public partial class Site_Mobile : System.Web.UI.MasterPage
    {

    }
}
