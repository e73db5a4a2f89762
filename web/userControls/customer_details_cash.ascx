<%@ Control Language="C#" Inherits="userControls_customer_details_cash" %>
<div class="dx-toolbar-template">
    الحساب <dx:ASPxComboBox ID="ASPxComboBox1" runat="server" DataSourceID="SqlDataSource_cash" TextField="name" ValueField="id">
        <ClientSideEvents SelectedIndexChanged="function(s, e) { grid.PerformCallback('-1'); }" />
    </dx:ASPxComboBox>
    اليوم <dx:ASPxCalendar ID="ASPxCalendar1" runat="server">
        <ClientSideEvents ValueChanged="function(s, e) { grid.PerformCallback('-1'); }" />
    </dx:ASPxCalendar>
</div>
<dx:BootstrapGridView ID="ASPxGridView1" runat="server" ClientInstanceName="grid" DataSourceID="SqlDataSource1" KeyFieldName="id;curr_id"
    AutoGenerateColumns="False" OnToolbarItemClick="ASPxGridView1_ToolbarItemClick" OnCustomCallback="ASPxGridView1_CustomCallback"
    OnCustomColumnDisplayText="ASPxGridView1_CustomColumnDisplayText" OnCustomSummaryCalculate="ASPxGridView1_CustomSummaryCalculate"
    OnSummaryDisplayText="ASPxGridView1_SummaryDisplayText">
    <SettingsBehavior AllowFocusedRow="true" />
    <SettingsPager Mode="ShowAllRecords" />
    <ClientSideEvents RowDblClick="function(s, e) { s.PerformCallback('1'); }" />
    <Toolbars>
        <dx:GridViewToolbar Name="toolbar">
            <Items>
                <dx:GridViewToolbarItem Name="Edit" Text="فتح المستند" />
                <dx:GridViewToolbarItem Name="Import" Text="استيراد" />
                <dx:GridViewToolbarItem Name="ExportToPDF" Text="PDF" />
                <dx:GridViewToolbarItem Name="ExportToXLS" Text="XLS" />
                <dx:GridViewToolbarItem Name="ExportToXLSX" Text="XLSX" />
            </Items>
        </dx:GridViewToolbar>
    </Toolbars>
    <Columns>
        <dx:BootstrapGridViewBandColumn Name="title" Caption="حركة الصندوق">
            <Columns>
                <dx:BootstrapGridViewTextColumn FieldName="p_id" Caption="رقم المستند" />
                <dx:BootstrapGridViewTextColumn FieldName="doc_type" Caption="نوع المستند" />
                <dx:BootstrapGridViewTextColumn FieldName="org_remarks" Caption="البيان" />
                <dx:BootstrapGridViewTextColumn FieldName="cr" Caption="مدين" />
                <dx:BootstrapGridViewTextColumn FieldName="db" Caption="دائن" />
                <dx:BootstrapGridViewTextColumn FieldName="bal" Caption="الرصيد" />
                <dx:BootstrapGridViewTextColumn FieldName="curr_name" Caption="العملة" />
            </Columns>
        </dx:BootstrapGridViewBandColumn>
    </Columns>
    <GroupSummary>
        <dx:ASPxSummaryItem FieldName="bal" SummaryType="Custom" />
    </GroupSummary>
</dx:BootstrapGridView>
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="select * from get_account_det(?, ?, ?, ?)">
    <SelectParameters>
        <asp:ControlParameter Name="cus_id" ControlID="ASPxComboBox1" PropertyName="Value" DefaultValue="0" />
        <asp:SessionParameter Name="comp_id" SessionField="comp_id" />
        <asp:Parameter Name="f_date" />
        <asp:Parameter Name="t_date" />
    </SelectParameters>
</asp:SqlDataSource>
<asp:SqlDataSource ID="SqlDataSource_cash" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="select id, name from customers where comp_id = ? and acc_p_id = 121 order by acc_no, id_no">
    <SelectParameters>
        <asp:SessionParameter Name="comp_id" SessionField="comp_id" />
    </SelectParameters>
</asp:SqlDataSource>
