<%@ Control Language="C#" Inherits="userControls_users" %>
<dx:ASPxGridView ID="grid" runat="server" ClientInstanceName="grid" DataSourceID="SqlDataSource_users" KeyFieldName="id" AutoGenerateColumns="False"
    OnCellEditorInitialize="grid_CellEditorInitialize" OnInitNewRow="grid_InitNewRow" OnRowValidating="grid_RowValidating">
    <Columns>
        <dx:GridViewCommandColumn ShowNewButtonInHeader="true" ShowEditButton="true" />
        <dx:GridViewDataTextColumn FieldName="name" Caption="اسم المستخدم">
            <PropertiesTextEdit>
                <ValidationSettings RequiredField-IsRequired="true" RequiredField-ErrorText="أدخل اسم المستخدم" />
            </PropertiesTextEdit>
        </dx:GridViewDataTextColumn>
        <dx:GridViewDataTextColumn FieldName="pwd" Caption="كلمة المرور" />
        <dx:GridViewDataComboBoxColumn FieldName="role_id" Caption="الدور">
            <PropertiesComboBox DataSourceID="SqlDataSource_roles" TextField="name" ValueField="id" ValueType="System.Int32" />
        </dx:GridViewDataComboBoxColumn>
        <dx:GridViewDataComboBoxColumn FieldName="comp_id" Caption="الشركة">
            <PropertiesComboBox DataSourceID="SqlDataSource_comps" TextField="name" ValueField="id" ValueType="System.Int32" ClientInstanceName="cmbComp">
                <ClientSideEvents SelectedIndexChanged="function(s, e) { cmbBranch.PerformCallback(s.GetValue()); }" />
            </PropertiesComboBox>
        </dx:GridViewDataComboBoxColumn>
        <dx:GridViewDataComboBoxColumn FieldName="br_id" Caption="الفرع">
            <PropertiesComboBox DataSourceID="SqlDataSource_branches" TextField="name" ValueField="id" ValueType="System.Int32" ClientInstanceName="cmbBranch">
                <ValidationSettings RequiredField-IsRequired="true" RequiredField-ErrorText="اختر الفرع" />
            </PropertiesComboBox>
        </dx:GridViewDataComboBoxColumn>
        <dx:GridViewDataCheckColumn FieldName="is_active" Caption="فعال">
            <PropertiesCheckEdit ValueType="System.Int32" ValueChecked="1" ValueUnchecked="0" />
        </dx:GridViewDataCheckColumn>
        <dx:GridViewDataCheckColumn FieldName="all_br" Caption="كل الفروع">
            <PropertiesCheckEdit ValueType="System.Int32" ValueChecked="1" ValueUnchecked="0" />
        </dx:GridViewDataCheckColumn>
    </Columns>
</dx:ASPxGridView>
<%-- the password is stored as a crypt() hash, as the login checks it; left empty on an edit it stays as it was --%>
<asp:SqlDataSource ID="SqlDataSource_users" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, name, '' AS pwd, role_id, comp_id, br_id, is_active, all_br FROM users ORDER BY id"
    InsertCommand="INSERT INTO users (name, pwd, role_id, comp_id, br_id, is_active, all_br) VALUES (?, crypt(?, gen_salt('bf')), ?, ?, ?, ?, ?)"
    UpdateCommand="UPDATE users SET name = ?, pwd = COALESCE(crypt(?, gen_salt('bf')), pwd), role_id = ?, comp_id = ?, br_id = ?, is_active = ?, all_br = ? WHERE id = ?">
    <InsertParameters>
        <asp:Parameter Name="name" /><asp:Parameter Name="pwd" /><asp:Parameter Name="role_id" /><asp:Parameter Name="comp_id" />
        <asp:Parameter Name="br_id" /><asp:Parameter Name="is_active" /><asp:Parameter Name="all_br" />
    </InsertParameters>
    <UpdateParameters>
        <asp:Parameter Name="name" /><asp:Parameter Name="pwd" /><asp:Parameter Name="role_id" /><asp:Parameter Name="comp_id" />
        <asp:Parameter Name="br_id" /><asp:Parameter Name="is_active" /><asp:Parameter Name="all_br" /><asp:Parameter Name="id" />
    </UpdateParameters>
</asp:SqlDataSource>
<%-- the branches of the company the code gives (FillBranchCombo), all of them when none is given --%>
<asp:SqlDataSource ID="SqlDataSource_branches" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    CancelSelectOnNullParameter="false" SelectCommand="SELECT id, name FROM branches WHERE comp_id = ? OR cast(? AS int) IS NULL ORDER BY id">
    <SelectParameters>
        <asp:Parameter Name="comp_id" /><asp:Parameter Name="comp_id2" />
    </SelectParameters>
</asp:SqlDataSource>
<asp:SqlDataSource ID="SqlDataSource_roles" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, name FROM roles ORDER BY id" />
<asp:SqlDataSource ID="SqlDataSource_comps" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, name FROM companies ORDER BY id" />
