/*
 * Edits company-wide options stored as rows of sys_conf, each keyed by a numeric id with its value
 * in the text column value_. fetch_data fills the form controls on the first request: combo boxes
 * and radio lists take the text as is, and check boxes are checked unless the text is exactly "0".
 * save_data writes each control back with its own UPDATE, with check boxes stored as '1' or '0',
 * which matches what fetch_data reads. The thermal printer list is filled with printers installed
 * on the server before saved values are loaded.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class userControls_setting_others : mohaseb.ControlBase
{
    /// <summary>
    /// Runs on every request, postbacks included, so session reset and the permission check happen
    /// before any handler.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        reset_sessions_info();
        VerifyPermission(23);
        
        if(!IsPostBack)
        {
            // The list is cleared before filling so a repeated first load adds no duplicates.
            // InstalledPrinters lists printers on the machine running this code, not on the
            // browser's machine.
            this.thermal_printer_name.Items.Clear();
            foreach (string item in System.Drawing.Printing.PrinterSettings.InstalledPrinters)
                this.thermal_printer_name.Items.Add(item);
            
            // Runs after the printer list is filled, so the saved printer name is set against the
            // current items.
            fetch_data();
        }
    }

    protected void Page_Init(object sender, EventArgs e)
    {
        // Runs in Init, so the grid setup is in place before Page_Load and the grid's own events.
        GridViewFeaturesHelper.SetupGlobalGridViewBehavior(this.ASPxGridView1, "", false);
    }

    private void fetch_data()
    {
        DB.fun cls = define_db();
        // If the query gives null or no rows, all controls keep their markup defaults.
        DataTable t = cls.Get_Data("select * from sys_conf");
        if (t != null && t.Rows.Count > 0)
        {
            // Each row is matched on its id, and ids not handled here are ignored. The (int) casts
            // need the id column to come back as a 32-bit integer, or they throw.
            foreach (DataRow t_row in t.Rows)
            {
                if ((int)t_row["id"] == 10) // نوع الطباعة 
                {
                    printer_type.Value = t_row["value_"].ToString();
                }
                else if ((int)t_row["id"] == 11) //  طريقة احتساب المتوسطات 
                {
                    avg_type.Value = t_row["value_"].ToString();
                }
                else if ((int)t_row["id"] == 1) //حساب النقدية 
                {
                    cash_type_rl.Value = t_row["value_"].ToString();
                }
                else if ((int)t_row["id"] == 8) // بيانات ثيرمال / ملاحظة اسفل الفاتورة 
                {
                    thermal_remarks.Text = t_row["value_"].ToString();
                }
                else if ((int)t_row["id"] == 9) // بيانات ثيرمال / اسم الطابعة 
                {
                    thermal_printer_name.Text = t_row["value_"].ToString();
                }
                else if ((int)t_row["id"] == 12) // ملاحظة عامة للقيود  
                {
                    account_remarks.Text = t_row["value_"].ToString();
                }
                else if ((int)t_row["id"] == 7) // سماح بالكمية السالبة
                {
                    // Only the exact text "0" clears the box. "1", an empty string or any other
                    // text checks it, and the other check boxes below follow the same rule.
                    if (t_row["value_"].ToString() == "0")
                    {
                        qty_nevgative.Checked = false;
                    }
                    else
                    {
                        qty_nevgative.Checked = true;
                    }
                }
                else if ((int)t_row["id"] == 13) // عرض التكلفة
                {
                    if (t_row["value_"].ToString() == "0")
                    {
                        cost_price.Checked = false;
                    }
                    else
                    {
                        cost_price.Checked = true;
                    }
                }
                else if ((int)t_row["id"] == 14) // منع حفظ الفاتورة عند وجود كمية سالبة
                {
                    if (t_row["value_"].ToString() == "0")
                    {
                        doc_negative.Checked = false;
                    }
                    else
                    {
                        doc_negative.Checked = true;
                    }
                }
                else if ((int)t_row["id"] == 15) // منع تعديل السعر في مستندات المبيعات 
                {
                    if (t_row["value_"].ToString() == "0")
                    {
                        item_price_edit.Checked = false;
                    }
                    else
                    {
                        item_price_edit.Checked = true;
                    }
                }
                else if ((int)t_row["id"] == 16) // اظهار جدول المبالغ المسددة 
                {
                    if (t_row["value_"].ToString() == "0")
                    {
                        paid_amount.Checked = false;
                    }
                    else
                    {
                        paid_amount.Checked = true;
                    }
                }
                else if ((int)t_row["id"] == 17) // اظهار نوع الفاتورة 
                {
                    if (t_row["value_"].ToString() == "0")
                    {
                        bill_type.Checked = false;
                    }
                    else
                    {
                        bill_type.Checked = true;
                    }
                }
                else if ((int)t_row["id"] == 18)
                {
                    // Row 18 drives qr_bill by the same "0" means unchecked rule.
                    if (t_row["value_"].ToString() == "0")
                    {
                        qr_bill.Checked = false;
                    }
                    else
                    {
                        qr_bill.Checked = true;
                    }
                }
                else if ((int)t_row["id"] == 19) // وضع الطباعة تلقائي
                {
                    if (t_row["value_"].ToString() == "0")
                    {
                        print_bill.Checked = false;
                    }
                    else
                    {
                        print_bill.Checked = true;
                    }
                }
                else if ((int)t_row["id"] == 21) //اظهار جدول مراكز الكلفة
                {
                    if (t_row["value_"].ToString() == "0")
                    {
                        cost_center.Checked = false;
                    }
                    else
                    {
                        cost_center.Checked = true;
                    }
                }
                else if ((int)t_row["id"] == 24) // حساب البنك
                {
                    // Row 24 is loaded into a radio list, like row 1, so its value must match one
                    // of the list's item values to be selected.
                    bank_type_rl.Value = t_row["value_"].ToString();
                }
                else if ((int)t_row["id"] == 25) // طلب ادخال تاريخ الانتهاء والانتاج
                {
                    if (t_row["value_"].ToString() == "0")
                    {
                        end_date.Checked = false;
                    }
                    else
                    {
                        end_date.Checked = true;
                    }
                }
            }
        }
    }
    private void save_data()
    {
        // Every update runs on its own without a transaction, so if one throws, the earlier ones
        // are already written. An UPDATE for an id with no row changes nothing, so no row is ever
        // created here.
        DB.fun cls = define_db();
        string query = "";
        // Value.ToString() needs a selected item. A null Value throws before this or any later
        // setting is saved.
        query = "update sys_conf set value_='" + printer_type.Value.ToString().Replace("'", "''") + "' where id=10";
        cls.excute_query_update_del(query);
        
        query = "update sys_conf set value_='" + avg_type.Value.ToString().Replace("'", "''") + "' where id=11";
        cls.excute_query_update_del(query);

        query = "update sys_conf set value_='" + cash_type_rl.Value.ToString().Replace("'", "''") + "' where id=1";
        cls.excute_query_update_del(query);

        // Free-text values have single quotes doubled before they are placed inside the SQL
        // literal.
        query = "update sys_conf set value_='" + thermal_remarks.Text.Replace("'", "''") + "' where id=8";
        cls.excute_query_update_del(query);
        
        query = "update sys_conf set value_='" + thermal_printer_name.Text.Replace("'", "''") + "' where id=9";
        cls.excute_query_update_del(query);

        query = "update sys_conf set value_='" + account_remarks.Text.Replace("'", "''") + "' where id=12";
        cls.excute_query_update_del(query);
       
        // Check boxes are stored as the text '1' or '0', which fetch_data reads back by comparing
        // with "0".
        query = "update sys_conf set value_='" + ((qty_nevgative.Checked)?1:0) + "' where id=7";
        cls.excute_query_update_del(query);

        query = "update sys_conf set value_='" + ((cost_price.Checked) ? 1 : 0) + "' where id=13";
        cls.excute_query_update_del(query);

        query = "update sys_conf set value_='" + ((doc_negative.Checked) ? 1 : 0) + "' where id=14";
        cls.excute_query_update_del(query);

        query = "update sys_conf set value_='" + ((item_price_edit.Checked) ? 1 : 0) + "' where id=15";
        cls.excute_query_update_del(query);

        query = "update sys_conf set value_='" + ((paid_amount.Checked) ? 1 : 0) + "' where id=16";
        cls.excute_query_update_del(query);

        query = "update sys_conf set value_='" + ((bill_type.Checked) ? 1 : 0) + "' where id=17";
        cls.excute_query_update_del(query);

        query = "update sys_conf set value_='" + ((qr_bill.Checked) ? 1 : 0) + "' where id=18";
        cls.excute_query_update_del(query);

        query = "update sys_conf set value_='" + ((print_bill.Checked) ? 1 : 0) + "' where id=19";
        cls.excute_query_update_del(query);

        query = "update sys_conf set value_='" + ((cost_center.Checked) ? 1 : 0) + "' where id=21";
        cls.excute_query_update_del(query);

        // Row 24 is saved from its radio list the same way as row 1.
        query = "update sys_conf set value_='" + bank_type_rl.Value.ToString().Replace("'", "''") + "' where id=24";
        cls.excute_query_update_del(query);

        query = "update sys_conf set value_='" + ((end_date.Checked) ? 1 : 0) + "' where id=25";
        cls.excute_query_update_del(query);

    }
    protected void ASPxGridView1_CellEditorInitialize(object sender, DevExpress.Web.ASPxGridViewEditorEventArgs e)
    {
        // When the grid opens an editor for the name column, it gets the focus.
        if (e.Column.FieldName == "name")
        {
            e.Editor.Focus();
        }
    }
    protected void ASPxGridView1_InitNewRow(object sender, DevExpress.Web.Data.ASPxDataInitNewRowEventArgs e)
    {
        // New grid rows start with is_active set to 1.
        e.NewValues["is_active"] = 1;
    }
    protected void ASPxFormLayout1_E2_Click(object sender, EventArgs e)
    {
        // Writes every setting at once without reloading the form, so the controls keep showing
        // the values as submitted.
        save_data();
    }
	
	
}
