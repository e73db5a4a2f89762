<%@ Control Language="C#" Inherits="userControls_roles" %>
<dx:ASPxCallbackPanel ID="ASPxCallbackPanel1" runat="server" ClientInstanceName="rolesPanel" OnCallback="ASPxCallbackPanel1_Callback">
    <ClientSideEvents EndCallback="function(s, e) { if (s.cpRefresh) location.href = location.href; }" />
    <PanelCollection>
        <dx:PanelContent>
            <dx:ASPxRadioButtonList ID="ASPxComboBox1" runat="server" DataSourceID="SqlDataSource_roles" TextField="name" ValueField="id"
                ValueType="System.Int32" RepeatDirection="Horizontal">
                <ClientSideEvents SelectedIndexChanged="function(s, e) { rolesPanel.PerformCallback('0'); }" />
            </dx:ASPxRadioButtonList>
            <dx:ASPxButton ID="ASPxButton1" runat="server" Text="دور جديد" AutoPostBack="false" ClientSideEvents-Click="function(s, e) { pcLogin.Show(); tbLogin.Focus(); }" />
            <%-- the pages, each with its privileges for the chosen role (HtmlDataCellPrepared binds the nested grid) --%>
            <dx:ASPxGridView ID="ASPxGridView1" runat="server" ClientInstanceName="rolesGrid" DataSourceID="SqlDataSource1" KeyFieldName="id" AutoGenerateColumns="False"
                OnCustomCallback="ASPxGridView1_CustomCallback" OnHtmlDataCellPrepared="ASPxGridView1_HtmlDataCellPrepared" OnHtmlRowCreated="ASPxGridView1_HtmlRowCreated">
                <SettingsPager Mode="ShowAllRecords" />
                <Columns>
                    <dx:GridViewDataTextColumn FieldName="group_name" Caption="المجموعة" />
                    <dx:GridViewDataTextColumn FieldName="name" Caption="الشاشة" />
                    <dx:GridViewDataTextColumn Name="priv_det" Caption="الصلاحيات">
                        <DataItemTemplate>
                            <dx:ASPxGridView ID="ASPxGridView2" runat="server" DataSourceID="SqlDataSource_priv" KeyFieldName="page_priv_id" AutoGenerateColumns="False"
                                OnBatchUpdate="ASPxGridView2_BatchUpdate">
                                <SettingsEditing Mode="Batch" />
                                <SettingsDataSecurity AllowInsert="false" AllowDelete="false" />
                                <Settings ShowColumnHeaders="false" />
                                <ClientSideEvents EndCallback="function(s, e) { rolesGrid.PerformCallback(''); }" />
                                <Columns>
                                    <dx:GridViewDataTextColumn FieldName="name" ReadOnly="true" />
                                    <dx:GridViewDataCheckColumn FieldName="enable_">
                                        <PropertiesCheckEdit ValueType="System.Int32" ValueChecked="1" ValueUnchecked="0" />
                                    </dx:GridViewDataCheckColumn>
                                </Columns>
                            </dx:ASPxGridView>
                        </DataItemTemplate>
                    </dx:GridViewDataTextColumn>
                </Columns>
            </dx:ASPxGridView>
        </dx:PanelContent>
    </PanelCollection>
</dx:ASPxCallbackPanel>
<dx:ASPxPopupControl ID="pcLogin" runat="server" ClientInstanceName="pcLogin" HeaderText="دور جديد" Modal="true">
    <ContentCollection>
        <dx:PopupControlContentControl>
            <dx:ASPxPanel ID="Panel1" runat="server">
                <PanelCollection>
                    <dx:PanelContent>
                        <dx:ASPxLabel ID="lblUsername1" runat="server" Text="اسم الدور" AssociatedControlID="tbLogin" />
                        <dx:ASPxTextBox ID="tbLogin" runat="server" ClientInstanceName="tbLogin" NullText="أدخل اسم الدور" />
                        <dx:ASPxButton ID="btOK" runat="server" Text="حفظ" AutoPostBack="false" OnClick="btOK_Click"
                            ClientSideEvents-Click="function(s, e) { if (!tbLogin.GetText()) { tbLogin.Focus(); return; } pcLogin.Hide(); rolesPanel.PerformCallback('customsave'); }" />
                        <dx:ASPxButton ID="btCancel" runat="server" Text="إلغاء" AutoPostBack="false" ClientSideEvents-Click="function(s, e) { pcLogin.Hide(); }" />
                    </dx:PanelContent>
                </PanelCollection>
            </dx:ASPxPanel>
        </dx:PopupControlContentControl>
    </ContentCollection>
</dx:ASPxPopupControl>
<asp:SqlDataSource ID="SqlDataSource_roles" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, name FROM roles ORDER BY id" />
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT b.id, b.name, a.name AS group_name FROM pages b JOIN page_group a ON a.id = b.p_g_id ORDER BY a.id, b.id" />
<asp:SqlDataSource ID="SqlDataSource_priv" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT d.id AS page_priv_id, c.name, CASE WHEN EXISTS (SELECT 1 FROM role_privilege e WHERE e.page_priv_id = d.id AND e.role_id = ?) THEN 1 ELSE 0 END AS enable_ FROM page_privilege d JOIN privileges c ON c.id = d.priv_id WHERE d.page_id = ? ORDER BY c.id">
    <SelectParameters>
        <asp:Parameter Name="role_id" /><asp:Parameter Name="page_id" />
    </SelectParameters>
</asp:SqlDataSource>
