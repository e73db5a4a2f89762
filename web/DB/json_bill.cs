/*
 * Carries one bill's header as strings, amounts included, and its lines as invoice_item objects,
 * for turning into JSON.
 */
using System.Collections.Generic;

// A bill as JSON for client-side thermal printing (stored in thr_bills.json_).
public class json_bill
{
    public string bill_no { get; set; }
    public string bill_date { get; set; }
    public string cus_name { get; set; }
    public string bill_time { get; set; }
    public string bill_pro { get; set; }
    public string logo { get; set; }
    public string name { get; set; }
    public string address { get; set; }
    public string gsm { get; set; }
    public string tax_no { get; set; }
    public string qr { get; set; }
    public string title { get; set; }
    public string tr_type { get; set; }
    public string amount { get; set; }
    public string d_amount { get; set; }
    public string tax_amount { get; set; }
    public string total { get; set; }
    public string remarks { get; set; }
    /// <summary>
    /// Initialized so that a bill with no lines serializes an empty list, and lines can be added at
    /// once.
    /// </summary>
    public List<invoice_item> items { get; set; } = new List<invoice_item>();
}
