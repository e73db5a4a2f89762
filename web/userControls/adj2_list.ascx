<%@ Control Language="C#" Inherits="userControls_adj2_list" %>
<script>
    // Delete removes the focused document (RowDeleting); Print comes back as cp_redirect
    function adj2_list_toolbar(s, e) {
        if (e.item.name !== 'Delete') return;
        e.processOnServer = false;
        var i = s.GetFocusedRowIndex();
        if (i >= 0 && confirm('هل تريد حذف المستند؟')) dx.callback(s, 'delete:' + JSON.stringify({ keys: { id: s.GetRowKey(i) } }));
    }
    function adj2_list_init(s) {
        if (s.cp_redirect) window.open(s.cp_redirect_url, '_blank');
    }
</script>
<dx:BootstrapGridView ID="ASPxGridView1" runat="server" ClientInstanceName="adj2_list_grid" DataSourceID="SqlDataSource1" KeyFieldName="id" AutoGenerateColumns="False"
    OnToolbarItemClick="Grid_ToolbarItemClick" OnCustomCallback="ASPxGridView1_CustomCallback" OnRowDeleting="ASPxGridView1_RowDeleting"
    OnCustomColumnDisplayText="ASPxGridView1_CustomColumnDisplayText" OnCustomSummaryCalculate="ASPxGridView1_CustomSummaryCalculate">
    <SettingsPager PageSize="20" />
    <Settings ShowFooter="true" />
    <ClientSideEvents RowDblClick="function (s) { s.PerformCallback('1'); }" ToolbarItemClick="adj2_list_toolbar" Init="adj2_list_init" />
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
        <dx:BootstrapGridViewBandColumn>
            <Columns>
                <dx:BootstrapGridViewTextColumn FieldName="bill_no2" Caption="رقم المستند" />
                <dx:BootstrapGridViewDateColumn FieldName="date_" Caption="التاريخ">
                    <PropertiesDateEdit DisplayFormatString="yyyy-MM-dd" />
                </dx:BootstrapGridViewDateColumn>
                <dx:BootstrapGridViewTextColumn FieldName="cus_name" Caption="الحساب" />
                <dx:BootstrapGridViewTextColumn FieldName="br_name" Caption="الفرع" />
                <dx:BootstrapGridViewTextColumn FieldName="d_amount" Caption="الخصم" />
                <dx:BootstrapGridViewTextColumn FieldName="tax_amount" Caption="الضريبة" />
                <dx:BootstrapGridViewTextColumn FieldName="cost2" Caption="مصاريف أخرى" />
                <dx:BootstrapGridViewTextColumn FieldName="amount" Caption="الصافي" />
                <dx:BootstrapGridViewTextColumn FieldName="curr_name" Caption="العملة" />
                <dx:BootstrapGridViewTextColumn FieldName="remarks" Caption="ملاحظات" />
            </Columns>
        </dx:BootstrapGridViewBandColumn>
    </Columns>
    <TotalSummary>
        <dx:ASPxSummaryItem FieldName="amount" SummaryType="Custom" ShowInColumn="amount" />
    </TotalSummary>
</dx:BootstrapGridView>
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT a.id, a.bill_no2, a.date_, COALESCE((SELECT name FROM customers WHERE id = a.cus_id AND comp_id = a.comp_id), a.param2) cus_name,
        d.name br_name, e.name curr_name, a.d_amount, a.tax_amount, a.cost2, a.amount, a.curr_price, a.is_back, a.remarks
        FROM bills a JOIN branches d ON d.id = a.br_id JOIN currency e ON e.id = a.curr_id
        WHERE a.comp_id = ? AND check_user(a.r_user_id, ?) AND a.tr_type = ? ORDER BY a.date_ DESC, a.id DESC">
    <SelectParameters>
        <asp:SessionParameter Name="comp_id" SessionField="comp_id" />
        <asp:SessionParameter Name="user_id" SessionField="user_id" />
        <asp:QueryStringParameter Name="t" QueryStringField="t" DefaultValue="21" />
    </SelectParameters>
</asp:SqlDataSource>
