/*
 * Fills a bill-detail grid from a bill id stored in session. The callback parameter chooses the
 * filter column: empty matches bill_id, "-3" matches p_id, and any other value leaves the grid
 * unbound.
 */
namespace MohasebWA {
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI;
	using DevExpress.Web;
	using DevExpress.Web.Bootstrap;

	public class userControls_info_keyboard : mohaseb.ControlBase {
		protected BootstrapPopupControl item_info_popup;
		protected BootstrapCallbackPanel ASPxCallbackPanel_bill_info;
		protected BootstrapPopupControl bill_info_popup;
		protected BootstrapGridView ASPxGridView_bill_info;
		protected void Page_Load(object sender, EventArgs e) {
			
		}
		protected void ASPxCallbackPanel_bill_info_Callback(object sender, CallbackEventArgsBase e) {
			DB.fun db = define_db();
			long billId;
			// A missing or non-numeric session value leaves billId at 0, and the query still runs
			// with that 0.
			long.TryParse(Convert.ToString(Session["bill_gv_info"]), out billId);
			if (e.Parameter.Length == 0) {
				DataTable T_bill_det = db.Get_Data(
				String.Format(@"
select b_name الحساب,d_name العملة,
(case when a.""in"" = 1 and (a.t_cus_id!=a.b_id or a.t_cus_id is null) then out else 0 end ) مدين
,(case when not(a.""in"" = 1 and (a.t_cus_id!=a.b_id or a.t_cus_id is null)) then out else 0 end ) دائن
,(select name from tran_type where id=a.tr_type and id<>0) ملاحظات
from cus_tr_curr_view a
where bill_id={0}
", billId));
				ASPxGridView_bill_info.DataSource = T_bill_det;
				ASPxGridView_bill_info.DataBind();
			}
			else if (e.Parameter == "-3") {

				DataTable T_bill_det = db.Get_Data(
				String.Format(@"
select b_name الحساب,d_name العملة,
(case when a.""in"" = 1 and (a.t_cus_id!=a.b_id or a.t_cus_id is null) then out else 0 end ) مدين
,(case when not(a.""in"" = 1 and (a.t_cus_id!=a.b_id or a.t_cus_id is null)) then out else 0 end ) دائن
,(select name from tran_type where id=a.tr_type and id<>0) ملاحظات
from cus_tr_curr_view a
where p_id={0}
", billId));
				ASPxGridView_bill_info.DataSource = T_bill_det;
				ASPxGridView_bill_info.DataBind();
			}
		}
	}
}
