<%@ Control Language="C#" Inherits="userControls_report_other_template" %>
<dx:BootstrapGridView ID="ASPxGridView1" runat="server" ClientInstanceName="grid" AutoGenerateColumns="False"
    OnToolbarItemClick="ASPxGridView1_ToolbarItemClick" OnCustomCallback="ASPxGridView1_CustomCallback"
    OnCustomSummaryCalculate="ASPxGridView1_CustomSummaryCalculate" OnSummaryDisplayText="ASPxGridView1_SummaryDisplayText"
    OnCustomColumnDisplayText="ASPxGridView1_CustomColumnDisplayText">
    <SettingsBehavior AllowFocusedRow="true" />
    <SettingsPager PageSize="50" />
    <Settings ShowFooter="true" />
    <ClientSideEvents RowDblClick="function(s, e) { s.PerformCallback('1'); }"
        EndCallback="function(s, e) { if (s.cp_redirect) location.href = s.cp_redirect_url; }" />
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
                <dx:GridViewToolbarItem Name="ExportToPDF" Text="PDF" />
                <dx:GridViewToolbarItem Name="ExportToXLS" Text="XLS" />
                <dx:GridViewToolbarItem Name="ExportToXLSX" Text="XLSX" />
            </Items>
        </dx:GridViewToolbar>
    </Toolbars>
    <Columns>
        <dx:BootstrapGridViewBandColumn Name="title" />
    </Columns>
</dx:BootstrapGridView>
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc" EnableViewState="false" />
