<%@ Control Language="C#" Inherits="userControls_balance_sheet" %>
<dx:ASPxCallbackPanel ID="ASPxCallbackPanel1" runat="server" ClientInstanceName="panel" OnCallback="ASPxCallbackPanel1_Callback">
    <PanelCollection>
        <dx:PanelContent>
            <dx:BootstrapGridView ID="ASPxGridView1" runat="server" ClientInstanceName="grid" DataSourceID="SqlDataSource1" KeyFieldName="id"
                AutoGenerateColumns="False" OnToolbarItemClick="ASPxGridView1_ToolbarItemClick" OnCustomCallback="ASPxGridView1_CustomCallback">
                <Settings ShowFooter="true" />
                <ClientSideEvents ToolbarItemClick="function(s, e) { if (e.item.name == 'Refresh') { e.processOnServer = false; panel.PerformCallback('100'); } }" />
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
                            <dx:GridViewToolbarItem Name="New" Text="قيد جديد" />
                            <dx:GridViewToolbarItem Name="Import" Text="استيراد" />
                            <dx:GridViewToolbarItem Name="ExportToPDF" Text="PDF" />
                            <dx:GridViewToolbarItem Name="ExportToXLS" Text="XLS" />
                            <dx:GridViewToolbarItem Name="ExportToXLSX" Text="XLSX" />
                        </Items>
                    </dx:GridViewToolbar>
                </Toolbars>
                <Columns>
                    <dx:BootstrapGridViewBandColumn Name="title" Caption="المركز المالي">
                        <Columns>
                            <dx:BootstrapGridViewTextColumn FieldName="f1" Caption="الأصول">
                                <DataItemTemplate>
                                    <dx:ASPxGridView ID="ASPxGridView2" runat="server" KeyFieldName="id" AutoGenerateColumns="False"
                                        OnCustomColumnDisplayText="ASPxGridView2_CustomColumnDisplayText">
                                        <SettingsPager Mode="ShowAllRecords" />
                                        <Columns>
                                            <dx:GridViewDataTextColumn FieldName="f1" Caption="الحساب" />
                                            <dx:GridViewDataTextColumn FieldName="f2" Caption="الرصيد" />
                                        </Columns>
                                    </dx:ASPxGridView>
                                </DataItemTemplate>
                                <FooterTemplate>
                                    مجموع الأصول: <dx:ASPxLabel ID="ASPxLabel1" runat="server" />
                                </FooterTemplate>
                            </dx:BootstrapGridViewTextColumn>
                            <dx:BootstrapGridViewTextColumn FieldName="f2" Caption="الخصوم وحقوق الملكية">
                                <DataItemTemplate>
                                    <dx:ASPxGridView ID="ASPxGridView3" runat="server" KeyFieldName="id" AutoGenerateColumns="False"
                                        OnCustomColumnDisplayText="ASPxGridView3_CustomColumnDisplayText">
                                        <SettingsPager Mode="ShowAllRecords" />
                                        <Columns>
                                            <dx:GridViewDataTextColumn FieldName="f1" Caption="الحساب" />
                                            <dx:GridViewDataTextColumn FieldName="f2" Caption="الرصيد" />
                                        </Columns>
                                    </dx:ASPxGridView>
                                </DataItemTemplate>
                                <FooterTemplate>
                                    مجموع الخصوم وحقوق الملكية: <dx:ASPxLabel ID="ASPxLabel2" runat="server" />
                                </FooterTemplate>
                            </dx:BootstrapGridViewTextColumn>
                        </Columns>
                    </dx:BootstrapGridViewBandColumn>
                </Columns>
            </dx:BootstrapGridView>
        </dx:PanelContent>
    </PanelCollection>
</dx:ASPxCallbackPanel>
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="select 1 id, '' f1, '' f2, 0 f5" />
