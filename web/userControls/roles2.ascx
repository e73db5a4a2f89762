<%@ Control Language="C#" Inherits="userControls_roles2" %>
<dx:BootstrapCallbackPanel ID="ASPxCallbackPanel1" runat="server" ClientInstanceName="rolesPanel" OnCallback="ASPxCallbackPanel1_Callback">
    <ClientSideEvents EndCallback="function(s, e) { if (s.cpRefresh) location.href = location.href; }" />
    <ContentCollection>
        <dx:ContentControl>
            <dx:BootstrapRadioButtonList ID="ASPxComboBox1" runat="server" DataSourceID="SqlDataSource_roles" TextField="name" ValueField="id"
                ValueType="System.Int32" RepeatDirection="Horizontal">
                <ClientSideEvents SelectedIndexChanged="function(s, e) { rolesPanel.PerformCallback('0'); }" />
            </dx:BootstrapRadioButtonList>
            <dx:BootstrapButton ID="ASPxButton1" runat="server" Text="دور جديد" AutoPostBack="false" ClientSideEvents-Click="function(s, e) { pcLogin.Show(); tbLogin.Focus(); }" />
            <%-- a row per page, a column per privilege: 1 granted, 0 not granted, -1 the page has no such privilege --%>
            <dx:BootstrapGridView ID="ASPxGridView1" runat="server" ClientInstanceName="rolesGrid" DataSourceID="SqlDataSource_priv" KeyFieldName="id" AutoGenerateColumns="False"
                OnBatchUpdate="ASPxGridView1_BatchUpdate" OnCustomCallback="ASPxGridView1_CustomCallback" OnHtmlDataCellPrepared="ASPxGridView1_HtmlDataCellPrepared">
                <SettingsEditing Mode="Batch" />
                <SettingsDataSecurity AllowInsert="false" AllowDelete="false" />
                <SettingsPager Mode="ShowAllRecords" />
                <Columns>
                    <dx:BootstrapGridViewTextColumn FieldName="group_name" Caption="المجموعة" ReadOnly="true" />
                    <dx:BootstrapGridViewTextColumn FieldName="name" Caption="الشاشة" ReadOnly="true" />
                    <dx:BootstrapGridViewCheckColumn FieldName="p1" Caption="عرض"><PropertiesCheckEdit ValueType="System.Int32" ValueChecked="1" ValueUnchecked="0" /></dx:BootstrapGridViewCheckColumn>
                    <dx:BootstrapGridViewCheckColumn FieldName="p2" Caption="إضافة"><PropertiesCheckEdit ValueType="System.Int32" ValueChecked="1" ValueUnchecked="0" /></dx:BootstrapGridViewCheckColumn>
                    <dx:BootstrapGridViewCheckColumn FieldName="p3" Caption="تعديل"><PropertiesCheckEdit ValueType="System.Int32" ValueChecked="1" ValueUnchecked="0" /></dx:BootstrapGridViewCheckColumn>
                    <dx:BootstrapGridViewCheckColumn FieldName="p4" Caption="حذف"><PropertiesCheckEdit ValueType="System.Int32" ValueChecked="1" ValueUnchecked="0" /></dx:BootstrapGridViewCheckColumn>
                </Columns>
            </dx:BootstrapGridView>
        </dx:ContentControl>
    </ContentCollection>
</dx:BootstrapCallbackPanel>
<dx:BootstrapPopupControl ID="pcLogin" runat="server" ClientInstanceName="pcLogin" HeaderText="دور جديد" Modal="true">
    <ContentCollection>
        <dx:PopupControlContentControl>
            <dx:ASPxPanel ID="Panel1" runat="server">
                <PanelCollection>
                    <dx:PanelContent>
                        <label>اسم الدور</label>
                        <dx:BootstrapTextBox ID="tbLogin" runat="server" ClientInstanceName="tbLogin" NullText="أدخل اسم الدور" />
                        <dx:BootstrapButton ID="btOK" runat="server" Text="حفظ" AutoPostBack="false" OnClick="btOK_Click"
                            ClientSideEvents-Click="function(s, e) { if (!tbLogin.GetText()) { tbLogin.Focus(); return; } pcLogin.Hide(); rolesPanel.PerformCallback('customsave'); }" />
                        <dx:BootstrapButton ID="btCancel" runat="server" Text="إلغاء" AutoPostBack="false" ClientSideEvents-Click="function(s, e) { pcLogin.Hide(); }" />
                    </dx:PanelContent>
                </PanelCollection>
            </dx:ASPxPanel>
        </dx:PopupControlContentControl>
    </ContentCollection>
</dx:BootstrapPopupControl>
<asp:SqlDataSource ID="SqlDataSource_roles" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, name FROM roles ORDER BY id" />
<asp:SqlDataSource ID="SqlDataSource_priv" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT b.id, b.name, a.name AS group_name,
        COALESCE(max(CASE WHEN d.priv_id = 1 THEN CASE WHEN e.role_id IS NULL THEN 0 ELSE 1 END END), -1) AS p1,
        COALESCE(max(CASE WHEN d.priv_id = 2 THEN CASE WHEN e.role_id IS NULL THEN 0 ELSE 1 END END), -1) AS p2,
        COALESCE(max(CASE WHEN d.priv_id = 3 THEN CASE WHEN e.role_id IS NULL THEN 0 ELSE 1 END END), -1) AS p3,
        COALESCE(max(CASE WHEN d.priv_id = 4 THEN CASE WHEN e.role_id IS NULL THEN 0 ELSE 1 END END), -1) AS p4
        FROM pages b JOIN page_group a ON a.id = b.p_g_id LEFT JOIN page_privilege d ON d.page_id = b.id
        LEFT JOIN role_privilege e ON e.page_priv_id = d.id AND e.role_id = ?
        GROUP BY b.id, b.name, a.id, a.name ORDER BY a.id, b.id">
    <SelectParameters>
        <asp:ControlParameter Name="role_id" ControlID="ASPxComboBox1" PropertyName="Value" DefaultValue="0" />
    </SelectParameters>
</asp:SqlDataSource>
