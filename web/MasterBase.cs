/*
 * Finds the page groups in which the session user holds no privilege: all page group ids, minus
 * those reached from pages through page privileges to the role privileges of the user's role.
 */
using System;
using System.Data;
using DB;

namespace mohaseb
{
    public class MasterBase : System.Web.UI.MasterPage
    {
        // the page groups (top menu items) in which the session user holds no privilege
        public DataTable get_priv_list()
        {
            long user_no;
            // No user id, or one that isn't a number, gives null, not an empty table.
            if (Session["user_id"] == null || !long.TryParse(Session["user_id"].ToString(), out user_no))
            {
                return null;
            }

            string sql_grid = string.Format(@"select a.id from page_group a
        except
        select distinct a.id
        from page_group a, pages b, privileges c, page_privilege d, users f, role_privilege e
        where a.id = b.p_g_id and d.priv_id = c.id and d.page_id = b.id
        and e.page_priv_id = d.id and  e.role_id = f.role_id
        and f.id = {0}", user_no);

            fun Fun = ControlBase.define_db();
            return Fun.Get_Data(sql_grid);
        }
    }
}
