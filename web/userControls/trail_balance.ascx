<%@ Control Language="C#" Inherits="userControls_trail_balance" %>
<dx:BootstrapGridView ID="ASPxGridView1" runat="server" ClientInstanceName="grid" DataSourceID="SqlDataSource1" KeyFieldName="id;f5"
    AutoGenerateColumns="False" OnToolbarItemClick="ASPxGridView1_ToolbarItemClick" OnCustomCallback="ASPxGridView1_CustomCallback"
    OnCustomColumnDisplayText="ASPxGridView1_CustomColumnDisplayText" OnCustomSummaryCalculate="ASPxGridView1_CustomSummaryCalculate"
    OnSummaryDisplayText="ASPxGridView1_SummaryDisplayText">
    <SettingsBehavior AllowFocusedRow="true" />
    <SettingsPager Mode="ShowAllRecords" />
    <Settings ShowFooter="true" />
    <ClientSideEvents RowDblClick="function(s, e) { s.PerformCallback('1'); }" />
    <Toolbars>
        <dx:GridViewToolbar Name="toolbar">
            <Items>
                <dx:GridViewToolbarItem Name="dates">
                    <Template>
                        من <dx:BootstrapDateEdit ID="f_date" runat="server" OnLoad="f_date_Load" />
                        إلى <dx:BootstrapDateEdit ID="t_date" runat="server" OnLoad="t_date_Load" />
                    </Template>
                </dx:GridViewToolbarItem>
                <dx:GridViewToolbarItem Name="Refresh" Text="تحديث" />
                <dx:GridViewToolbarItem Name="Edit" Text="كشف الحساب" />
                <dx:GridViewToolbarItem Name="New" Text="قيد جديد" />
                <dx:GridViewToolbarItem Name="Import" Text="استيراد" />
                <dx:GridViewToolbarItem Name="ExportToPDF" Text="PDF" />
                <dx:GridViewToolbarItem Name="ExportToXLS" Text="XLS" />
                <dx:GridViewToolbarItem Name="ExportToXLSX" Text="XLSX" />
            </Items>
        </dx:GridViewToolbar>
    </Toolbars>
    <Columns>
        <dx:BootstrapGridViewBandColumn Name="title" Caption="ميزان المراجعة">
            <Columns>
                <dx:BootstrapGridViewTextColumn FieldName="acc_no" Caption="رقم الحساب" />
                <dx:BootstrapGridViewTextColumn FieldName="f1" Caption="الحساب" />
                <dx:BootstrapGridViewBandColumn Caption="بالعملة المحلية">
                    <Columns>
                        <dx:BootstrapGridViewTextColumn FieldName="cr_l" Caption="مدين" />
                        <dx:BootstrapGridViewTextColumn FieldName="db_l" Caption="دائن" />
                    </Columns>
                </dx:BootstrapGridViewBandColumn>
                <dx:BootstrapGridViewBandColumn Caption="بالعملات الأجنبية">
                    <Columns>
                        <dx:BootstrapGridViewTextColumn FieldName="cr_f" Caption="مدين" />
                        <dx:BootstrapGridViewTextColumn FieldName="db_f" Caption="دائن" />
                    </Columns>
                </dx:BootstrapGridViewBandColumn>
            </Columns>
        </dx:BootstrapGridViewBandColumn>
    </Columns>
    <TotalSummary>
        <dx:ASPxSummaryItem FieldName="f1" SummaryType="Custom" />
    </TotalSummary>
</dx:BootstrapGridView>
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="select * from get_trail_balance(?, ?, ?)">
    <SelectParameters>
        <asp:SessionParameter Name="comp_id" SessionField="comp_id" />
        <asp:ControlParameter Name="f_date" ControlID="ASPxGridView1$dates$f_date" PropertyName="Text" DefaultValue="%" />
        <asp:ControlParameter Name="t_date" ControlID="ASPxGridView1$dates$t_date" PropertyName="Text" DefaultValue="%" />
    </SelectParameters>
</asp:SqlDataSource>
