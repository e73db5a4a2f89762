<%@ Control Language="C#" Inherits="userControls_cost_details_list" %>
<dx:BootstrapCallbackPanel ID="ASPxCallbackPanel1" runat="server" ClientInstanceName="panel" OnCallback="ASPxCallbackPanel1_Callback">
    <ClientSideEvents EndCallback="function(s, e) { if (s.cp_redirect) window.open(s.cp_redirect_url, '_blank'); }" />
    <ContentCollection>
        <dx:ContentControl>
            <dx:BootstrapGridView ID="ASPxGridView1" runat="server" ClientInstanceName="grid" DataSourceID="SqlDataSource1" KeyFieldName="id;curr_id"
                AutoGenerateColumns="False" OnToolbarItemClick="ASPxGridView1_ToolbarItemClick" OnCustomCallback="ASPxGridView1_CustomCallback"
                OnCustomColumnDisplayText="ASPxGridView1_CustomColumnDisplayText" OnCustomSummaryCalculate="ASPxGridView1_CustomSummaryCalculate"
                OnSummaryDisplayText="ASPxGridView1_SummaryDisplayText">
                <SettingsBehavior AllowFocusedRow="true" />
                <SettingsPager Mode="ShowAllRecords" />
                <ClientSideEvents RowDblClick="function(s, e) { s.PerformCallback('1'); }"
                    ToolbarItemClick="function(s, e) { if (e.item.name == 'Print') { e.processOnServer = false; panel.PerformCallback('200'); } }" />
                <Toolbars>
                    <dx:GridViewToolbar Name="toolbar">
                        <Items>
                            <dx:GridViewToolbarItem Name="dates">
                                <Template>
                                    مركز التكلفة <dx:BootstrapComboBox ID="inp_cus_name" runat="server" DataSourceID="SqlDataSource_accounts" TextField="name" ValueField="id"
                                        OnLoad="cus_name_Load" OnSelectedIndexChanged="inp_cus_name__SelectedIndexChanged">
                                        <ClientSideEvents SelectedIndexChanged="function(s, e) { panel.PerformCallback('100'); }" />
                                    </dx:BootstrapComboBox>
                                    من <dx:BootstrapDateEdit ID="f_date" runat="server" OnLoad="f_date__Load" />
                                    إلى <dx:BootstrapDateEdit ID="t_date" runat="server" OnLoad="t_date_Load" />
                                </Template>
                            </dx:GridViewToolbarItem>
                            <dx:GridViewToolbarItem Name="Refresh" Text="تحديث" />
                            <dx:GridViewToolbarItem Name="Edit" Text="فتح المستند" />
                            <dx:GridViewToolbarItem Name="Print" Text="طباعة" />
                            <dx:GridViewToolbarItem Name="Import" Text="استيراد" />
                            <dx:GridViewToolbarItem Name="ExportToPDF" Text="PDF" />
                            <dx:GridViewToolbarItem Name="ExportToXLS" Text="XLS" />
                            <dx:GridViewToolbarItem Name="ExportToXLSX" Text="XLSX" />
                        </Items>
                    </dx:GridViewToolbar>
                </Toolbars>
                <Columns>
                    <dx:BootstrapGridViewBandColumn Name="title" Caption="كشف مركز التكلفة">
                        <Columns>
                            <dx:BootstrapGridViewDateColumn FieldName="date_" Caption="التاريخ">
                                <PropertiesDateEdit DisplayFormatString="yyyy-MM-dd" />
                            </dx:BootstrapGridViewDateColumn>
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
        </dx:ContentControl>
    </ContentCollection>
</dx:BootstrapCallbackPanel>
<div class="dx-footer-note"><%= GenerateFooter() %></div>
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="select * from get_cc_account_det(?, ?, ?, ?)">
    <SelectParameters>
        <asp:SessionParameter Name="cost_details_id" SessionField="cost_details_id" DefaultValue="0" />
        <asp:SessionParameter Name="comp_id" SessionField="comp_id" />
        <asp:ControlParameter Name="f_date" ControlID="ASPxGridView1$dates$f_date" PropertyName="Text" DefaultValue="%" />
        <asp:ControlParameter Name="t_date" ControlID="ASPxGridView1$dates$t_date" PropertyName="Text" DefaultValue="%" />
    </SelectParameters>
</asp:SqlDataSource>
<asp:SqlDataSource ID="SqlDataSource_accounts" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="select id, name from cc_customers where comp_id = ? order by acc_no, id_no">
    <SelectParameters>
        <asp:SessionParameter Name="comp_id" SessionField="comp_id" />
    </SelectParameters>
</asp:SqlDataSource>
