<%@ Control Language="C#" Inherits="userControls_cost_list" %>
الشركة: <dx:BootstrapComboBox ID="ASPxComboBox1" runat="server" DataSourceID="SqlDataSource_comps" TextField="name" ValueField="id" ValueType="System.Int32">
    <ClientSideEvents SelectedIndexChanged="function(s, e) { grid.Refresh(); }" />
</dx:BootstrapComboBox>
<dx:BootstrapGridView ID="ASPxGridView1" runat="server" ClientInstanceName="grid" DataSourceID="SqlDataSource1" KeyFieldName="id;id_no"
    AutoGenerateColumns="False" OnToolbarItemClick="ASPxGridView1_ToolbarItemClick" OnCustomCallback="ASPxGridView1_CustomCallback"
    OnCustomColumnDisplayText="ASPxGridView1_CustomColumnDisplayText" OnRowDeleting="ASPxGridView1_RowDeleting">
    <SettingsBehavior AllowFocusedRow="true" />
    <SettingsPager PageSize="50" />
    <ClientSideEvents RowDblClick="function(s, e) { s.PerformCallback('1'); }" />
    <Toolbars>
        <dx:GridViewToolbar Name="toolbar">
            <Items>
                <dx:GridViewToolbarItem Name="dates">
                    <Template>
                        من <dx:BootstrapDateEdit ID="f_date" runat="server" OnLoad="f_date__Load" />
                        إلى <dx:BootstrapDateEdit ID="t_date" runat="server" OnLoad="t_date_Load" />
                    </Template>
                </dx:GridViewToolbarItem>
                <dx:GridViewToolbarItem Name="Refresh" Text="تحديث" />
                <dx:GridViewToolbarItem Name="Edit" Text="كشف مركز التكلفة" />
                <dx:GridViewToolbarItem Name="New" Text="قيد جديد" />
                <dx:GridViewToolbarItem Name="Import" Text="استيراد" />
                <dx:GridViewToolbarItem Name="ExportToPDF" Text="PDF" />
                <dx:GridViewToolbarItem Name="ExportToXLS" Text="XLS" />
                <dx:GridViewToolbarItem Name="ExportToXLSX" Text="XLSX" />
            </Items>
        </dx:GridViewToolbar>
    </Toolbars>
    <Columns>
        <dx:BootstrapGridViewBandColumn Name="title" Caption="تقرير حركة مراكز التكلفة">
            <Columns>
                <dx:BootstrapGridViewCommandColumn ShowDeleteButton="true" />
                <dx:BootstrapGridViewTextColumn FieldName="acc_no" Caption="رقم المركز" />
                <dx:BootstrapGridViewTextColumn FieldName="name" Caption="مركز التكلفة" />
                <dx:BootstrapGridViewTextColumn FieldName="curr" Caption="العملة" />
                <dx:BootstrapGridViewBandColumn Caption="رصيد سابق">
                    <Columns>
                        <dx:BootstrapGridViewTextColumn FieldName="cr1" Caption="مدين" />
                        <dx:BootstrapGridViewTextColumn FieldName="db1" Caption="دائن" />
                    </Columns>
                </dx:BootstrapGridViewBandColumn>
                <dx:BootstrapGridViewBandColumn Caption="حركة الفترة">
                    <Columns>
                        <dx:BootstrapGridViewTextColumn FieldName="cr_" Caption="مدين" />
                        <dx:BootstrapGridViewTextColumn FieldName="db_" Caption="دائن" />
                    </Columns>
                </dx:BootstrapGridViewBandColumn>
                <dx:BootstrapGridViewTextColumn FieldName="net_bal" Caption="الرصيد" />
            </Columns>
        </dx:BootstrapGridViewBandColumn>
    </Columns>
</dx:BootstrapGridView>
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="select b.id, b.id_no, b.acc_no, b.name, a.curr, a.balance, a.cr1, a.db1, round(a.cr, 3) cr_, round(a.db, 3) db_, coalesce(round(a.balance + a.cr1 - a.db1, 3), 0) net_bal
 from get_cc_total_accounts_report2(?, ?, ?) a right join cc_customers b on a.id_no = b.id_no where b.comp_id = ? order by b.acc_p_id, b.acc_no, b.id_no">
    <SelectParameters>
        <asp:ControlParameter Name="comp_id" ControlID="ASPxComboBox1" PropertyName="Value" />
        <asp:ControlParameter Name="f_date" ControlID="ASPxGridView1$dates$f_date" PropertyName="Text" DefaultValue="%" />
        <asp:ControlParameter Name="t_date" ControlID="ASPxGridView1$dates$t_date" PropertyName="Text" DefaultValue="%" />
        <asp:ControlParameter Name="comp_id2" ControlID="ASPxComboBox1" PropertyName="Value" />
    </SelectParameters>
</asp:SqlDataSource>
<asp:SqlDataSource ID="SqlDataSource_comps" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="select id, name from companies order by id" />
