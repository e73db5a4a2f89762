<%@ Control Language="C#" Inherits="userControls_move_list" %>
<script>
    // Delete removes the focused document (RowDeleting); Print comes back as cp_redirect
    function move_list_toolbar(s, e) {
        if (e.item.name !== 'Delete') return;
        e.processOnServer = false;
        var i = s.GetFocusedRowIndex();
        if (i >= 0 && confirm('هل تريد حذف التحويل؟')) dx.callback(s, 'delete:' + JSON.stringify({ keys: { id: s.GetRowKey(i) } }));
    }
    function move_list_init(s) {
        if (s.cp_redirect) window.open(s.cp_redirect_url, '_blank');
    }
</script>
<dx:BootstrapGridView ID="ASPxGridView1" runat="server" ClientInstanceName="move_list_grid" DataSourceID="SqlDataSource1" KeyFieldName="id" AutoGenerateColumns="False"
    OnToolbarItemClick="Grid_ToolbarItemClick" OnCustomCallback="ASPxGridView1_CustomCallback" OnRowDeleting="ASPxGridView1_RowDeleting"
    OnCustomColumnDisplayText="ASPxGridView1_CustomColumnDisplayText">
    <SettingsPager PageSize="20" />
    <Settings ShowFooter="true" />
    <ClientSideEvents RowDblClick="function (s) { s.PerformCallback('1'); }" ToolbarItemClick="move_list_toolbar" Init="move_list_init" />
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
        <dx:BootstrapGridViewTextColumn FieldName="bill_no2" Caption="رقم التحويل" />
        <dx:BootstrapGridViewDateColumn FieldName="date_" Caption="التاريخ">
            <PropertiesDateEdit DisplayFormatString="yyyy-MM-dd" />
        </dx:BootstrapGridViewDateColumn>
        <dx:BootstrapGridViewTextColumn FieldName="br_name" Caption="من الفرع" />
        <dx:BootstrapGridViewTextColumn FieldName="to_br_name" Caption="إلى الفرع" />
        <dx:BootstrapGridViewTextColumn FieldName="amount" Caption="الكميات" />
        <dx:BootstrapGridViewTextColumn FieldName="remarks" Caption="ملاحظات" />
    </Columns>
    <TotalSummary>
        <dx:ASPxSummaryItem FieldName="amount" SummaryType="Sum" ShowInColumn="amount" DisplayFormat="{0:n2}" />
    </TotalSummary>
</dx:BootstrapGridView>
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT a.id, a.bill_no2, a.date_, d.name br_name, c.name to_br_name, a.amount, a.remarks
        FROM bills a JOIN branches d ON d.id = a.br_id LEFT JOIN branches c ON c.id = a.to_br_id
        WHERE a.comp_id = ? AND a.tr_type = 3 AND check_user(a.r_user_id, ?) ORDER BY a.date_ DESC, a.id DESC">
    <SelectParameters>
        <asp:SessionParameter Name="comp_id" SessionField="comp_id" />
        <asp:SessionParameter Name="user_id" SessionField="user_id" />
    </SelectParameters>
</asp:SqlDataSource>
