<%@ Control Language="C#" Inherits="userControls_offer_list" %>
<script>
    // Delete removes the focused document (RowDeleting); Print comes back as cp_redirect
    function offer_list_toolbar(s, e) {
        if (e.item.name !== 'Delete') return;
        e.processOnServer = false;
        var i = s.GetFocusedRowIndex();
        if (i >= 0 && confirm('هل تريد حذف المستند؟')) dx.callback(s, 'delete:' + JSON.stringify({ keys: { id: s.GetRowKey(i) } }));
    }
    function offer_list_init(s) {
        if (s.cp_redirect) window.open(s.cp_redirect_url, '_blank');
    }
</script>
<dx:BootstrapGridView ID="ASPxGridView1" runat="server" ClientInstanceName="offer_list_grid" DataSourceID="SqlDataSource1" KeyFieldName="id" AutoGenerateColumns="False"
    OnToolbarItemClick="Grid_ToolbarItemClick" OnCustomCallback="ASPxGridView1_CustomCallback" OnRowDeleting="ASPxGridView1_RowDeleting"
    OnCustomColumnDisplayText="ASPxGridView1_CustomColumnDisplayText">
    <SettingsPager PageSize="20" />
    <Settings ShowFooter="true" />
    <ClientSideEvents RowDblClick="function (s) { s.PerformCallback('1'); }" ToolbarItemClick="offer_list_toolbar" Init="offer_list_init" />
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
                <dx:BootstrapGridViewTextColumn FieldName="bill_no2" Caption="الرقم" />
                <dx:BootstrapGridViewDateColumn FieldName="date_" Caption="التاريخ">
                    <PropertiesDateEdit DisplayFormatString="yyyy-MM-dd" />
                </dx:BootstrapGridViewDateColumn>
                <dx:BootstrapGridViewTextColumn FieldName="cus_name" Caption="الحساب" />
                <dx:BootstrapGridViewTextColumn FieldName="br_name" Caption="الفرع" />
                <dx:BootstrapGridViewTextColumn FieldName="tax_amount" Caption="الضريبة" />
                <dx:BootstrapGridViewTextColumn FieldName="amount" Caption="الصافي" />
                <dx:BootstrapGridViewTextColumn FieldName="curr_name" Caption="العملة" />
                <dx:BootstrapGridViewTextColumn FieldName="remarks" Caption="ملاحظات" />
            </Columns>
        </dx:BootstrapGridViewBandColumn>
    </Columns>
    <TotalSummary>
        <dx:ASPxSummaryItem FieldName="amount" SummaryType="Sum" ShowInColumn="amount" DisplayFormat="{0:n2}" />
    </TotalSummary>
</dx:BootstrapGridView>
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT a.id, a.bill_no2, a.date_, COALESCE((SELECT name FROM customers WHERE id = a.cus_id AND comp_id = a.comp_id), a.param2) cus_name,
        d.name br_name, e.name curr_name, a.tax_amount, a.amount, a.remarks FROM bills2 a JOIN branches d ON d.id = a.br_id JOIN currency e ON e.id = a.curr_id
        WHERE a.comp_id = ? AND a.tr_type = ? AND check_user(a.r_user_id, ?) ORDER BY a.date_ DESC, a.id DESC">
    <SelectParameters>
        <asp:SessionParameter Name="comp_id" SessionField="comp_id" />
        <asp:QueryStringParameter Name="t" QueryStringField="t" DefaultValue="8" />
        <asp:SessionParameter Name="user_id" SessionField="user_id" />
    </SelectParameters>
</asp:SqlDataSource>
