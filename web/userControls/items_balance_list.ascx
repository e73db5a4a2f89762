<%@ Control Language="C#" Inherits="userControls_items_balance_list" %>
<dx:BootstrapGridView ID="ASPxGridView1" runat="server" ClientInstanceName="grid" DataSourceID="SqlDataSource1" KeyFieldName="br_id;id"
    AutoGenerateColumns="False" OnToolbarItemClick="ASPxGridView1_ToolbarItemClick" OnCustomCallback="ASPxGridView1_CustomCallback"
    OnCustomColumnDisplayText="ASPxGridView1_CustomColumnDisplayText" OnSummaryDisplayText="ASPxGridView1_SummaryDisplayText">
    <SettingsPager PageSize="50" />
    <Settings ShowFooter="true" />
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
                <dx:GridViewToolbarItem Name="Edit" Text="حركة الصنف" />
                <dx:GridViewToolbarItem Name="ExportToPDF" Text="PDF" />
                <dx:GridViewToolbarItem Name="ExportToXLS" Text="XLS" />
                <dx:GridViewToolbarItem Name="ExportToXLSX" Text="XLSX" />
            </Items>
        </dx:GridViewToolbar>
    </Toolbars>
    <Columns>
        <dx:BootstrapGridViewBandColumn Name="title" Caption="تقرير حركة الأصناف">
            <Columns>
                <dx:BootstrapGridViewTextColumn FieldName="_id" Caption="الفرع" />
                <dx:BootstrapGridViewTextColumn FieldName="f1" Caption="الصنف" />
                <dx:BootstrapGridViewTextColumn FieldName="f9" Caption="النوع" />
                <dx:BootstrapGridViewTextColumn FieldName="f10" Caption="الوحدة" />
                <dx:BootstrapGridViewTextColumn FieldName="f3" Caption="رصيد سابق" />
                <dx:BootstrapGridViewTextColumn FieldName="f2" Caption="الوارد" />
                <dx:BootstrapGridViewTextColumn FieldName="f4" Caption="المنصرف" />
                <dx:BootstrapGridViewTextColumn FieldName="f5" Caption="الرصيد" />
                <dx:BootstrapGridViewTextColumn FieldName="f6" Caption="متوسط التكلفة" />
                <dx:BootstrapGridViewTextColumn FieldName="f8" Caption="القيمة" />
            </Columns>
        </dx:BootstrapGridViewBandColumn>
    </Columns>
    <TotalSummary>
        <dx:ASPxSummaryItem FieldName="f8" SummaryType="Sum" />
    </TotalSummary>
</dx:BootstrapGridView>
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="select * from get_items_det(?, ?, ?)">
    <SelectParameters>
        <asp:SessionParameter Name="comp_id" SessionField="comp_id" />
        <asp:ControlParameter Name="f_date" ControlID="ASPxGridView1$dates$f_date" PropertyName="Text" DefaultValue="%" />
        <asp:ControlParameter Name="t_date" ControlID="ASPxGridView1$dates$t_date" PropertyName="Text" DefaultValue="%" />
    </SelectParameters>
</asp:SqlDataSource>
