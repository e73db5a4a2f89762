<%@ Control Language="C#" Inherits="userControls_unit_item" %>
<label>الشركة</label>
<dx:BootstrapComboBox ID="ASPxComboBox1" runat="server" DataSourceID="SqlDataSource_comps" TextField="name" ValueField="id" ValueType="System.Int32">
    <ClientSideEvents ValueChanged="function(s,e){ grid.Refresh(); }" />
</dx:BootstrapComboBox>
<dx:BootstrapGridView ID="ASPxGridView1" runat="server" ClientInstanceName="grid" DataSourceID="SqlDataSource1" KeyFieldName="id" AutoGenerateColumns="False"
    OnCellEditorInitialize="ASPxGridView1_CellEditorInitialize" OnToolbarItemClick="ASPxGridView1_ToolbarItemClick">
    <SettingsBehavior AllowFocusedRow="true" />
    <ClientSideEvents ToolbarItemClick="function(s,e){
        if (e.item.name == 'New') { e.processOnServer = false; s.AddNewRow(); }
        if (e.item.name == 'Edit') { e.processOnServer = false; s.StartEditRow(s.GetFocusedRowIndex()); }
        if (e.item.name == 'Delete') { e.processOnServer = false; if (confirm('هل تريد حذف السجل؟')) s.DeleteRow(s.GetFocusedRowIndex()); } }" />
    <Toolbars>
        <dx:GridViewToolbar Name="toolbar">
            <Items>
                <dx:GridViewToolbarItem Name="New" Text="جديد" />
                <dx:GridViewToolbarItem Name="Edit" Text="تعديل" />
                <dx:GridViewToolbarItem Name="Delete" Text="حذف" />
                <dx:GridViewToolbarItem Name="Import" Text="استيراد" />
            </Items>
        </dx:GridViewToolbar>
    </Toolbars>
    <Columns>
        <dx:BootstrapGridViewCommandColumn />
        <dx:BootstrapGridViewComboBoxColumn FieldName="item_id" Caption="الصنف">
            <PropertiesComboBox DataSourceID="SqlDataSource_items" TextField="name" ValueField="id" ValueType="System.Int32">
                <ValidationSettings RequiredField-IsRequired="true" RequiredField-ErrorText="اختر الصنف" />
            </PropertiesComboBox>
        </dx:BootstrapGridViewComboBoxColumn>
        <dx:BootstrapGridViewComboBoxColumn FieldName="unit_id" Caption="الوحدة">
            <PropertiesComboBox DataSourceID="SqlDataSource_units" TextField="name" ValueField="id" ValueType="System.Int32">
                <ValidationSettings RequiredField-IsRequired="true" RequiredField-ErrorText="اختر الوحدة" />
            </PropertiesComboBox>
        </dx:BootstrapGridViewComboBoxColumn>
        <dx:BootstrapGridViewSpinEditColumn FieldName="u_val" Caption="عدد الوحدات الأساسية">
            <PropertiesSpinEdit>
                <ValidationSettings RequiredField-IsRequired="true" RequiredField-ErrorText="أدخل معامل التحويل" />
            </PropertiesSpinEdit>
        </dx:BootstrapGridViewSpinEditColumn>
        <dx:BootstrapGridViewTextColumn FieldName="barcode" Caption="الباركود" />
    </Columns>
</dx:BootstrapGridView>
<asp:SqlDataSource ID="SqlDataSource_comps" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, name FROM companies ORDER BY id" />
<asp:SqlDataSource ID="SqlDataSource_items" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, name FROM items WHERE comp_id = ? ORDER BY name">
    <SelectParameters>
        <asp:ControlParameter Name="comp_id" ControlID="ASPxComboBox1" PropertyName="Value" DefaultValue="0" Type="Int32" />
    </SelectParameters>
</asp:SqlDataSource>
<asp:SqlDataSource ID="SqlDataSource_units" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, name FROM units ORDER BY id" />
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT ui.id, ui.item_id, ui.unit_id, ui.u_val, ui.barcode FROM unit_item ui JOIN items i ON i.id = ui.item_id WHERE i.comp_id = ? ORDER BY i.name, ui.u_val"
    InsertCommand="INSERT INTO unit_item (item_id, unit_id, u_val, barcode) VALUES (?, ?, abs(?), nullif(?, ''))"
    UpdateCommand="UPDATE unit_item SET item_id = ?, unit_id = ?, u_val = abs(?), barcode = nullif(?, '') WHERE id = ?"
    DeleteCommand="DELETE FROM unit_item WHERE id = ?">
    <SelectParameters>
        <asp:ControlParameter Name="comp_id" ControlID="ASPxComboBox1" PropertyName="Value" DefaultValue="0" Type="Int32" />
    </SelectParameters>
    <InsertParameters>
        <asp:Parameter Name="item_id" Type="Int32" /><asp:Parameter Name="unit_id" Type="Int32" /><asp:Parameter Name="u_val" Type="Decimal" /><asp:Parameter Name="barcode" />
    </InsertParameters>
    <UpdateParameters>
        <asp:Parameter Name="item_id" Type="Int32" /><asp:Parameter Name="unit_id" Type="Int32" /><asp:Parameter Name="u_val" Type="Decimal" /><asp:Parameter Name="barcode" /><asp:Parameter Name="id" Type="Int32" />
    </UpdateParameters>
    <DeleteParameters>
        <asp:Parameter Name="id" Type="Int32" />
    </DeleteParameters>
</asp:SqlDataSource>
