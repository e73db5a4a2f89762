<%@ Control Language="C#" Inherits="userControls_item_price" %>
<dx:ASPxHiddenField ID="hf" runat="server" ClientInstanceName="hf" />
<label>الشركة</label>
<dx:BootstrapComboBox ID="ASPxComboBox1" runat="server" DataSourceID="SqlDataSource_comps" TextField="name" ValueField="id" ValueType="System.Int32">
    <ClientSideEvents ValueChanged="function(s,e){ grid.Refresh(); }" />
</dx:BootstrapComboBox>
<dx:BootstrapGridView ID="ASPxGridView1" runat="server" ClientInstanceName="grid" DataSourceID="SqlDataSource1" KeyFieldName="id;item_id" AutoGenerateColumns="False"
    OnCellEditorInitialize="grid_CellEditorInitialize" OnInitNewRow="ASPxGridView1_InitNewRow" OnRowValidating="ASPxGridView1_RowValidating"
    OnRowInserting="ASPxGridView1_RowInserting" OnRowUpdating="ASPxGridView1_RowUpdating" OnToolbarItemClick="Grid_ToolbarItemClick">
    <SettingsBehavior AllowFocusedRow="true" />
    <ClientSideEvents
        CustomButtonClick="function(s,e){ if (e.buttonID != 'units') return; s.SetFocusedRowIndex(e.visibleIndex);
            var id = String(s.GetRowKey(e.visibleIndex)).split('|')[1]; hf.Set('cbVal', id); callbackPanel.PerformCallback(id); popup.Show(); }"
        ToolbarItemClick="function(s,e){ if (e.item.name == 'New') { e.processOnServer = false; s.AddNewRow(); } }" />
    <Toolbars>
        <dx:GridViewToolbar Name="toolbar">
            <Items>
                <dx:GridViewToolbarItem Name="New" Text="جديد" />
                <dx:GridViewToolbarItem Name="ExportToPDF" Text="تصدير PDF" />
                <dx:GridViewToolbarItem Name="ExportToXLS" Text="تصدير XLS" />
                <dx:GridViewToolbarItem Name="ExportToXLSX" Text="تصدير XLSX" />
                <dx:GridViewToolbarItem Name="Import" Text="استيراد" />
            </Items>
        </dx:GridViewToolbar>
    </Toolbars>
    <Columns>
        <dx:BootstrapGridViewCommandColumn ShowEditButton="true" ShowDeleteButton="true">
            <CustomButtons>
                <dx:BootstrapGridViewCommandColumnCustomButton ID="units" Text="الوحدات" />
            </CustomButtons>
        </dx:BootstrapGridViewCommandColumn>
        <dx:BootstrapGridViewComboBoxColumn FieldName="item_id" Caption="الصنف">
            <PropertiesComboBox DataSourceID="SqlDataSource_items" TextField="name" ValueField="id" ValueType="System.Int32">
                <ClientSideEvents ValueChanged="function(s,e){ cmbUnit.PerformCallback(s.GetValue()); }" />
                <ValidationSettings RequiredField-IsRequired="true" RequiredField-ErrorText="اختر الصنف" />
            </PropertiesComboBox>
        </dx:BootstrapGridViewComboBoxColumn>
        <dx:BootstrapGridViewComboBoxColumn FieldName="unit_id" Caption="الوحدة">
            <PropertiesComboBox ClientInstanceName="cmbUnit" DataSourceID="SqlDataSource_unit_names" TextField="name" ValueField="id" ValueType="System.Int32" />
        </dx:BootstrapGridViewComboBoxColumn>
        <dx:BootstrapGridViewSpinEditColumn FieldName="sls_u_price" Caption="سعر البيع">
            <PropertiesSpinEdit DisplayFormatString="0.####">
                <ValidationSettings RequiredField-IsRequired="true" RequiredField-ErrorText="أدخل السعر" />
            </PropertiesSpinEdit>
        </dx:BootstrapGridViewSpinEditColumn>
        <dx:BootstrapGridViewComboBoxColumn FieldName="curr_id" Caption="العملة">
            <PropertiesComboBox DataSourceID="SqlDataSource_currency" TextField="name" ValueField="id" ValueType="System.Int32" />
        </dx:BootstrapGridViewComboBoxColumn>
        <dx:BootstrapGridViewDateColumn FieldName="date_" Caption="التاريخ">
            <PropertiesDateEdit DisplayFormatString="yyyy-MM-dd" />
        </dx:BootstrapGridViewDateColumn>
    </Columns>
</dx:BootstrapGridView>

<dx:BootstrapPopupControl ID="popup" runat="server" ClientInstanceName="popup" HeaderText="وحدات الصنف">
    <ContentCollection>
        <dx:ContentControl>
            <dx:BootstrapCallbackPanel ID="callbackPanel" runat="server" ClientInstanceName="callbackPanel" OnCallback="callbackPanel_Callback">
                <ContentCollection>
                    <dx:ContentControl>
                        <dx:BootstrapGridView ID="ASPxGridView4" runat="server" ClientInstanceName="grid4" DataSourceID="SqlDataSource_unit_item" KeyFieldName="id;item_id" AutoGenerateColumns="False"
                            OnInitNewRow="ASPxGridView4_InitNewRow" OnCellEditorInitialize="ASPxGridView4_CellEditorInitialize"
                            OnRowInserting="ASPxGridView4_RowInserting" OnRowUpdating="ASPxGridView4_RowUpdating" OnRowDeleting="ASPxGridView4_RowDeleting">
                            <ClientSideEvents EndCallback="function(s,e){ if (s.cpUpdate) grid.Refresh(); }" />
                            <Columns>
                                <dx:BootstrapGridViewCommandColumn ShowNewButtonInHeader="true" ShowEditButton="true" ShowDeleteButton="true" />
                                <dx:BootstrapGridViewTextColumn FieldName="item_name" Caption="الصنف" ReadOnly="true" />
                                <dx:BootstrapGridViewComboBoxColumn FieldName="unit_id" Caption="الوحدة">
                                    <PropertiesComboBox DataSourceID="SqlDataSource_unit_names" TextField="name" ValueField="id" ValueType="System.Int32">
                                        <ValidationSettings RequiredField-IsRequired="true" RequiredField-ErrorText="اختر الوحدة" />
                                    </PropertiesComboBox>
                                </dx:BootstrapGridViewComboBoxColumn>
                                <dx:BootstrapGridViewSpinEditColumn FieldName="u_val" Caption="عدد الوحدات الأساسية">
                                    <PropertiesSpinEdit>
                                        <ValidationSettings RequiredField-IsRequired="true" RequiredField-ErrorText="أدخل معامل التحويل" />
                                    </PropertiesSpinEdit>
                                </dx:BootstrapGridViewSpinEditColumn>
                            </Columns>
                        </dx:BootstrapGridView>
                    </dx:ContentControl>
                </ContentCollection>
            </dx:BootstrapCallbackPanel>
        </dx:ContentControl>
    </ContentCollection>
</dx:BootstrapPopupControl>

<asp:SqlDataSource ID="SqlDataSource_comps" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, name FROM companies ORDER BY id" />
<asp:SqlDataSource ID="SqlDataSource_items" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, name FROM items WHERE comp_id = ? ORDER BY name">
    <SelectParameters>
        <asp:ControlParameter Name="comp_id" ControlID="ASPxComboBox1" PropertyName="Value" DefaultValue="0" Type="Int32" />
    </SelectParameters>
</asp:SqlDataSource>
<asp:SqlDataSource ID="SqlDataSource_currency" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, name FROM currency ORDER BY id" />
<asp:SqlDataSource ID="SqlDataSource_unit_names" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, name FROM units ORDER BY id" />
<asp:SqlDataSource ID="SqlDataSource_units" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT u.id, u.name FROM unit_item ui JOIN units u ON u.id = ui.unit_id WHERE ui.item_id = ? ORDER BY ui.u_val">
    <SelectParameters>
        <asp:Parameter Name="item_id" DefaultValue="0" Type="Int32" />
    </SelectParameters>
</asp:SqlDataSource>
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT p.id, p.item_id, p.unit_id, p.sls_u_price * COALESCE(ui.u_val, 1) sls_u_price, p.curr_id, p.date_, i.item_type_id, i.name,
        (SELECT name FROM units WHERE id = p.unit_id) unit
        FROM item_price p JOIN items i ON i.id = p.item_id LEFT JOIN unit_item ui ON ui.item_id = p.item_id AND ui.unit_id = p.unit_id
        WHERE i.comp_id = ? ORDER BY i.name, ui.u_val"
    DeleteCommand="DELETE FROM item_price WHERE id = ? AND item_id = ?">
    <SelectParameters>
        <asp:ControlParameter Name="comp_id" ControlID="ASPxComboBox1" PropertyName="Value" DefaultValue="0" Type="Int32" />
    </SelectParameters>
    <DeleteParameters>
        <asp:Parameter Name="id" Type="Int32" /><asp:Parameter Name="item_id" Type="Int32" />
    </DeleteParameters>
</asp:SqlDataSource>
<asp:SqlDataSource ID="SqlDataSource_unit_item" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, item_id, unit_id, u_val, (SELECT name FROM units WHERE id = unit_id) unit_name, (SELECT name FROM items WHERE id = item_id) item_name
        FROM unit_item WHERE item_id = ? ORDER BY u_val, id">
    <SelectParameters>
        <asp:ControlParameter Name="item_id" ControlID="hf" PropertyName="[cbVal]" DefaultValue="0" Type="Int32" />
    </SelectParameters>
</asp:SqlDataSource>
