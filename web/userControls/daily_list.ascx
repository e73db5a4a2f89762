<%@ Control Language="C#" Inherits="userControls_daily_list" %>
<script>
    // Delete removes the focused journal entry through the data source; Print comes back as cp_redirect
    function daily_toolbar(s, e) {
        if (e.item.name !== 'Delete') return;
        e.processOnServer = false;
        var i = s.GetFocusedRowIndex();
        if (i >= 0 && confirm('هل تريد حذف القيد؟')) dx.callback(s, 'delete:' + JSON.stringify({ keys: { p_id: s.GetRowKey(i) } }));
    }
    function daily_init(s) {
        if (s.cp_redirect) location.href = s.cp_redirect_url;
    }
</script>
<dx:BootstrapGridView ID="ASPxGridView1" runat="server" ClientInstanceName="daily_grid" DataSourceID="SqlDataSource1" KeyFieldName="p_id" AutoGenerateColumns="False"
    OnToolbarItemClick="Grid_ToolbarItemClick" OnCustomCallback="ASPxGridView1_CustomCallback" OnCustomColumnDisplayText="ASPxGridView1_CustomColumnDisplayText">
    <SettingsPager PageSize="20" />
    <ClientSideEvents RowDblClick="function (s) { s.PerformCallback('1'); }" ToolbarItemClick="daily_toolbar" Init="daily_init" />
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
        <dx:BootstrapGridViewTextColumn FieldName="p_ref_no" Caption="رقم القيد" />
        <dx:BootstrapGridViewDateColumn FieldName="p_date" Caption="التاريخ">
            <PropertiesDateEdit DisplayFormatString="yyyy-MM-dd" />
        </dx:BootstrapGridViewDateColumn>
        <dx:BootstrapGridViewTextColumn FieldName="p_amount" Caption="المبلغ" />
        <dx:BootstrapGridViewTextColumn FieldName="curr_name" Caption="العملة" />
        <dx:BootstrapGridViewTextColumn FieldName="p_remarks" Caption="البيان" />
    </Columns>
</dx:BootstrapGridView>
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT a.p_id, a.p_date, sum(a.out * (CASE WHEN a.curr_price = 0 THEN 1 ELSE a.curr_price END) / (CASE WHEN a.p_curr_price = 0 THEN 1 ELSE a.p_curr_price END)) p_amount,
        a.p_remarks, (SELECT h.name FROM currency h WHERE h.id = a.p_curr_id) curr_name,
        a.p_ref_no, max(a.id) max_id
        FROM transactions_v a WHERE a.bill_id = -2 AND a.in = 1 AND a.comp_id = ? AND check_user(a.r_user_id, ?)
        GROUP BY a.p_id, a.comp_id, a.p_date, a.p_remarks, a.p_curr_id, a.p_ref_no ORDER BY max_id DESC"
    DeleteCommand="DELETE FROM transactions WHERE p_id = ? AND bill_id = -2 AND p_id != 0 AND comp_id = ?">
    <SelectParameters>
        <asp:SessionParameter Name="comp_id" SessionField="comp_id" />
        <asp:SessionParameter Name="user_id" SessionField="user_id" />
    </SelectParameters>
    <DeleteParameters>
        <asp:Parameter Name="p_id" />
        <asp:SessionParameter Name="comp_id" SessionField="comp_id" />
    </DeleteParameters>
</asp:SqlDataSource>
