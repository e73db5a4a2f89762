<%@ Control Language="C#" Inherits="userControls_opening_list" %>
<script>
    // Delete removes the focused opening entry through the data source; a double click opens it (cp_redirect)
    function opening_list_toolbar(s, e) {
        if (e.item.name !== 'Delete') return;
        e.processOnServer = false;
        var i = s.GetFocusedRowIndex();
        if (i >= 0 && confirm('هل تريد حذف الرصيد؟')) dx.callback(s, 'delete:' + JSON.stringify({ keys: { id: s.GetRowKey(i) } }));
    }
    function opening_list_end(s) {
        if (s.cp_redirect) location.href = s.cp_redirect_url;
    }
</script>
<dx:BootstrapGridView ID="ASPxGridView1" runat="server" ClientInstanceName="opening_list_grid" DataSourceID="SqlDataSource1" KeyFieldName="id" AutoGenerateColumns="False"
    OnToolbarItemClick="Grid_ToolbarItemClick" OnCustomCallback="ASPxGridView1_CustomCallback" OnCustomColumnDisplayText="ASPxGridView1_CustomColumnDisplayText">
    <SettingsBehavior AllowFocusedRow="true" />
    <SettingsPager PageSize="20" />
    <ClientSideEvents RowDblClick="function (s) { s.PerformCallback('1'); }" ToolbarItemClick="opening_list_toolbar" EndCallback="opening_list_end" />
    <Toolbars>
        <dx:GridViewToolbar Name="toolbar">
            <Items>
                <dx:GridViewToolbarItem Name="New" Text="جديد" />
                <dx:GridViewToolbarItem Name="Edit" Text="تعديل" />
                <dx:GridViewToolbarItem Name="Delete" Text="حذف" />
                <dx:GridViewToolbarItem Name="ExportToPDF" Text="PDF" />
                <dx:GridViewToolbarItem Name="ExportToXLS" Text="XLS" />
                <dx:GridViewToolbarItem Name="ExportToXLSX" Text="XLSX" />
            </Items>
        </dx:GridViewToolbar>
    </Toolbars>
    <Columns>
        <dx:BootstrapGridViewTextColumn FieldName="cus_name" Caption="الحساب" />
        <dx:BootstrapGridViewDateColumn FieldName="date_" Caption="التاريخ">
            <PropertiesDateEdit DisplayFormatString="yyyy-MM-dd" />
        </dx:BootstrapGridViewDateColumn>
        <dx:BootstrapGridViewTextColumn FieldName="cr_amount" Caption="مدين" />
        <dx:BootstrapGridViewTextColumn FieldName="db_amount" Caption="دائن" />
        <dx:BootstrapGridViewTextColumn FieldName="curr_name" Caption="العملة" />
        <dx:BootstrapGridViewTextColumn FieldName="fund_name" Caption="الحساب المقابل" />
        <dx:BootstrapGridViewTextColumn FieldName="cc_name" Caption="مركز التكلفة" />
        <dx:BootstrapGridViewTextColumn FieldName="remarks" Caption="البيان" />
    </Columns>
</dx:BootstrapGridView>
<%-- fun.get_open_tr over all accounts: cr the account's debit (in cus_id), db its credit (in t_cus_id) --%>
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT a.id, b.id b_id, b.name cus_name, a.date_, CASE WHEN a.cus_id = b.id THEN a.out ELSE 0 END cr_amount, CASE WHEN a.t_cus_id = b.id THEN a.out ELSE 0 END db_amount,
        a.remarks, c.name curr_name, (SELECT name FROM customers WHERE id = a.fund_id AND comp_id = a.comp_id) fund_name,
        (SELECT aa.name FROM cc_customers aa WHERE aa.id = a.cc_cus_id) cc_name
        FROM transactions a, customers b, currency c
        WHERE (a.cus_id = b.id OR a.t_cus_id = b.id) AND b.id != a.fund_id AND b.comp_id = a.comp_id AND a.bill_id = -1 AND a.curr_id = c.id
        AND a.comp_id = ? AND check_user(a.r_user_id, ?) ORDER BY a.id DESC"
    DeleteCommand="DELETE FROM transactions WHERE id = ? AND bill_id = -1 AND comp_id = ?">
    <SelectParameters>
        <asp:SessionParameter Name="comp_id" SessionField="comp_id" />
        <asp:SessionParameter Name="user_id" SessionField="user_id" />
    </SelectParameters>
    <DeleteParameters>
        <asp:Parameter Name="id" />
        <asp:SessionParameter Name="comp_id" SessionField="comp_id" />
    </DeleteParameters>
</asp:SqlDataSource>
