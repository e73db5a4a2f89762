<%@ Control Language="C#" Inherits="userControls_bills_list" %>
<script>
    // Delete removes the focused bill (RowDeleting); a print of the page mode comes back as cp_redirect
    function bills_toolbar(s, e) {
        if (e.item.name !== 'Delete') return;
        e.processOnServer = false;
        var i = s.GetFocusedRowIndex();
        if (i >= 0 && confirm('هل تريد حذف الفاتورة؟')) dx.callback(s, 'delete:' + JSON.stringify({ keys: { id: s.GetRowKey(i) } }));
    }
    function bills_init(s) {
        if (s.cp_redirect) location.href = s.cp_redirect_url;
    }
</script>
<dx:BootstrapGridView ID="ASPxGridView1" runat="server" ClientInstanceName="bills_grid" DataSourceID="SqlDataSource1" KeyFieldName="id" AutoGenerateColumns="False"
    OnToolbarItemClick="Grid_ToolbarItemClick" OnCustomCallback="ASPxGridView1_CustomCallback" OnRowDeleting="ASPxGridView1_RowDeleting"
    OnCustomColumnDisplayText="ASPxGridView1_CustomColumnDisplayText" OnCustomSummaryCalculate="ASPxGridView1_CustomSummaryCalculate">
    <SettingsPager PageSize="20" />
    <Settings ShowFooter="true" />
    <ClientSideEvents RowDblClick="function (s) { s.PerformCallback('1'); }" ToolbarItemClick="bills_toolbar" Init="bills_init" />
    <Toolbars>
        <dx:GridViewToolbar Name="toolbar">
            <Items>
                <dx:GridViewToolbarItem Name="New" Text="جديد" />
                <dx:GridViewToolbarItem Name="Edit" Text="تعديل" />
                <dx:GridViewToolbarItem Name="Delete" Text="حذف" />
                <dx:GridViewToolbarItem Name="Print" Text="طباعة" />
                <dx:GridViewToolbarItem Name="ExportToPDF" Text="PDF" />
                <dx:GridViewToolbarItem Name="ExportToXLS" Text="XLS" />
                <dx:GridViewToolbarItem Name="ExportToXLSX" Text="XLSX" />
            </Items>
        </dx:GridViewToolbar>
    </Toolbars>
    <Columns>
        <dx:BootstrapGridViewBandColumn Caption="المبيعات">
            <Columns>
                <dx:BootstrapGridViewTextColumn FieldName="bill_no2" Caption="رقم الفاتورة" />
                <dx:BootstrapGridViewDateColumn FieldName="date_" Caption="التاريخ">
                    <PropertiesDateEdit DisplayFormatString="yyyy-MM-dd" />
                </dx:BootstrapGridViewDateColumn>
                <dx:BootstrapGridViewTextColumn FieldName="cus_name" Caption="الحساب" />
                <dx:BootstrapGridViewTextColumn FieldName="bill_type_name" Caption="نوع الفاتورة" />
                <dx:BootstrapGridViewTextColumn FieldName="br_name" Caption="الفرع" />
                <dx:BootstrapGridViewCheckColumn FieldName="is_back" Caption="مرتجع">
                    <PropertiesCheckEdit ValueType="System.Int32" ValueChecked="1" ValueUnchecked="0" />
                </dx:BootstrapGridViewCheckColumn>
                <dx:BootstrapGridViewTextColumn FieldName="t_amount" Caption="الإجمالي" />
                <dx:BootstrapGridViewTextColumn FieldName="d_amount" Caption="الخصم" />
                <dx:BootstrapGridViewTextColumn FieldName="tax_amount" Caption="الضريبة" />
                <dx:BootstrapGridViewTextColumn FieldName="cost2" Caption="مصاريف أخرى" />
                <dx:BootstrapGridViewTextColumn FieldName="amount" Caption="صافي الفاتورة" />
                <dx:BootstrapGridViewTextColumn FieldName="curr_name" Caption="العملة" />
                <dx:BootstrapGridViewTextColumn FieldName="xml_" Caption="XML" Visible="false">
                    <DataItemTemplate>
                        <dx:ASPxHyperLink ID="hyperLink" runat="server" OnInit="hyperLink_Init" />
                    </DataItemTemplate>
                </dx:BootstrapGridViewTextColumn>
            </Columns>
        </dx:BootstrapGridViewBandColumn>
    </Columns>
    <TotalSummary>
        <dx:ASPxSummaryItem FieldName="amount" SummaryType="Custom" ShowInColumn="amount" />
    </TotalSummary>
</dx:BootstrapGridView>
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT a.id, a.bill_no2, a.date_, COALESCE((SELECT name FROM customers WHERE id = a.cus_id AND comp_id = a.comp_id), a.param2) cus_name,
        b.name bill_type_name, d.name br_name, e.name curr_name, a.amount + a.d_amount - a.cost2 t_amount, a.d_amount, a.tax_amount, a.cost2, a.amount,
        a.curr_price, a.is_back, CASE WHEN COALESCE(a.xml_file, '') = '' THEN '' ELSE 'XML' END xml_, a.xml_file
        FROM bills a JOIN bill_type b ON b.id = a.bill_type JOIN branches d ON d.id = a.br_id JOIN currency e ON e.id = a.curr_id
        WHERE a.comp_id = ? AND check_user(a.r_user_id, ?) AND a.tr_type = ? ORDER BY a.date_ DESC, a.id DESC">
    <SelectParameters>
        <asp:SessionParameter Name="comp_id" SessionField="comp_id" />
        <asp:SessionParameter Name="user_id" SessionField="user_id" />
        <asp:QueryStringParameter Name="t" QueryStringField="t" DefaultValue="1" />
    </SelectParameters>
</asp:SqlDataSource>
