// One line of an invoice: for the e-invoice (UBL) and for the thermal-receipt JSON (json_bill.items).
public class invoice_item
{
    public string id { get; set; }
    public string name { get; set; }
    public string unit_code { get; set; }
    public decimal qty { get; set; }
    public decimal unit_price { get; set; }
    public decimal total { get; set; }
    public decimal tax { get; set; }
    public decimal disc { get; set; }

    /// <summary>
    /// Values are stored as given: total, tax and disc are not derived from qty and unit_price
    /// here, so callers must pass consistent figures.
    /// </summary>
    public invoice_item(string id, string name, string unit_code, decimal qty, decimal unit_price, decimal total, decimal tax, decimal disc)
    {
        this.id = id;
        this.name = name;
        this.unit_code = unit_code;
        this.qty = qty;
        this.unit_price = unit_price;
        this.total = total;
        this.tax = tax;
        this.disc = disc;
    }
}
