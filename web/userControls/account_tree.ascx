<%@ Control Language="C#" Inherits="userControls_account_tree" %>
<div class="form-inline">
<label>الشركة</label>
<dx:BootstrapComboBox ID="ASPxComboBox1" runat="server" DataSourceID="SqlDataSource_comps" TextField="name" ValueField="id" ValueType="System.Int32">
    <ClientSideEvents SelectedIndexChanged="function(s, e) { grid.PerformCallback('-1'); }" />
</dx:BootstrapComboBox>
</div>
<dx:BootstrapGridView ID="ASPxGridView1" runat="server" ClientInstanceName="grid" DataSourceID="SqlDataSource1" KeyFieldName="id" AutoGenerateColumns="False"
    OnRowInserting="ASPxGridView1_RowInserting" OnRowUpdating="ASPxGridView1_RowUpdating" OnRowDeleting="ASPxGridView1_RowDeleting"
    OnCustomCallback="ASPxGridView1_CustomCallback" OnCellEditorInitialize="ASPxGridView1_CellEditorInitialize" OnToolbarItemClick="ASPxGridView1_ToolbarItemClick"
    OnDataBinding="ASPxGridView1_DataBinding" OnDetailRowGetButtonVisibility="ASPxGridView1_DetailRowGetButtonVisibility">
    <SettingsDetail ShowDetailRow="true" />
    <Toolbars>
        <dx:GridViewToolbar Name="toolbar">
            <Items>
                <dx:GridViewToolbarItem Name="Import" Text="استيراد" />
                <dx:GridViewToolbarItem Name="ExportToPDF" Text="PDF" />
                <dx:GridViewToolbarItem Name="ExportToXLS" Text="XLS" />
                <dx:GridViewToolbarItem Name="ExportToXLSX" Text="XLSX" />
            </Items>
        </dx:GridViewToolbar>
    </Toolbars>
    <Columns>
        <dx:BootstrapGridViewCommandColumn ShowNewButtonInHeader="true" ShowEditButton="true" ShowDeleteButton="true" />
        <dx:BootstrapGridViewTextColumn FieldName="acc_no" Caption="رقم الحساب" />
        <dx:BootstrapGridViewTextColumn FieldName="acc_name" Caption="إسم الحساب">
            <PropertiesTextEdit>
                <ValidationSettings RequiredField-IsRequired="true" RequiredField-ErrorText="أدخل اسم الحساب" />
            </PropertiesTextEdit>
        </dx:BootstrapGridViewTextColumn>
        <dx:BootstrapGridViewComboBoxColumn FieldName="acc_type" Caption="نوع الحساب">
            <PropertiesComboBox ValueType="System.Int32" ClientInstanceName="acc_type">
                <Items>
                    <dx:ListEditItem Text="رئيسي" Value="0" />
                    <dx:ListEditItem Text="فرعي" Value="1" />
                </Items>
                <ClientSideEvents ValueChanged="function(s, e) { grid.PerformCallback(acc_parent.GetValue() + '|' + s.GetValue()); }" />
                <ValidationSettings RequiredField-IsRequired="true" RequiredField-ErrorText="اختر نوع الحساب" />
            </PropertiesComboBox>
        </dx:BootstrapGridViewComboBoxColumn>
        <dx:BootstrapGridViewComboBoxColumn FieldName="parent_id" Caption="الحساب الرئيسي">
            <PropertiesComboBox DataSourceID="SqlDataSource_account_parent" TextField="name" ValueField="id" ValueType="System.Int32" ClientInstanceName="acc_parent">
                <ClientSideEvents ValueChanged="function(s, e) { grid.PerformCallback(s.GetValue() + '|' + acc_type.GetValue()); }" />
                <ValidationSettings RequiredField-IsRequired="true" RequiredField-ErrorText="اختر الحساب الرئيسي" />
            </PropertiesComboBox>
        </dx:BootstrapGridViewComboBoxColumn>
        <dx:BootstrapGridViewTextColumn FieldName="phone" Caption="التلفون" />
        <dx:BootstrapGridViewTextColumn FieldName="address" Caption="العنوان" />
        <dx:BootstrapGridViewTextColumn FieldName="email" Caption="الإيميل" />
        <dx:BootstrapGridViewTextColumn FieldName="vat_no" Caption="الرقم الضريبي" />
    </Columns>
</dx:BootstrapGridView>
<asp:SqlDataSource ID="SqlDataSource_comps" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, name FROM companies ORDER BY id" />
<asp:SqlDataSource ID="SqlDataSource_account_parent" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, name FROM account_tree ORDER BY id::text" />
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT * FROM (SELECT id, name acc_name, parent_id, 0 acc_type, '' phone, '' address, '' email, id::bigint acc_no, '' vat_no FROM account_tree
        UNION ALL SELECT id_no, name, acc_p_id, 1, gsm, address, email, acc_no, vat_no FROM customers WHERE comp_id = ?) a ORDER BY acc_no::text"
    DeleteCommand="WITH k AS (SELECT ?::int id),
        c AS (DELETE FROM customers a USING k WHERE a.id_no = k.id AND a.id > 0 AND NOT EXISTS (SELECT 1 FROM transactions t WHERE t.cus_id = a.id OR t.t_cus_id = a.id)
            AND NOT EXISTS (SELECT 1 FROM bills b WHERE b.cus_id = a.id))
        DELETE FROM account_tree a USING k WHERE a.id = k.id AND a.admin <> 1 AND NOT EXISTS (SELECT 1 FROM account_tree b WHERE b.parent_id = a.id)
            AND NOT EXISTS (SELECT 1 FROM customers b WHERE b.acc_p_id = a.id)">
    <SelectParameters>
        <asp:ControlParameter Name="comp_id" ControlID="ASPxComboBox1" PropertyName="Value" />
    </SelectParameters>
    <DeleteParameters>
        <asp:Parameter Name="id" />
    </DeleteParameters>
</asp:SqlDataSource>
