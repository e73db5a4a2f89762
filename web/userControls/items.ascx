<%@ Control Language="C#" Inherits="userControls_items" %>
<dx:ASPxHiddenField ID="hf" runat="server" ClientInstanceName="hf" />
<label>الشركة</label>
<dx:BootstrapComboBox ID="ASPxComboBox1" runat="server" DataSourceID="SqlDataSource_comps" TextField="name" ValueField="id" ValueType="System.Int32">
    <ClientSideEvents ValueChanged="function(s,e){ grid.Refresh(); }" />
</dx:BootstrapComboBox>
<dx:BootstrapGridView ID="ASPxGridView1" runat="server" ClientInstanceName="grid" DataSourceID="SqlDataSource1" KeyFieldName="id;unit_item_id_no" AutoGenerateColumns="False"
    OnCellEditorInitialize="ASPxGridView1_CellEditorInitialize" OnInitNewRow="ASPxGridView1_InitNewRow" OnRowValidating="ASPxGridView1_RowValidating"
    OnRowInserting="ASPxGridView1_RowInserting" OnRowUpdating="ASPxGridView1_RowUpdating" OnRowDeleting="ASPxGridView1_RowDeleting"
    OnCustomColumnDisplayText="ASPxGridView1_CustomColumnDisplayText" OnToolbarItemClick="Grid_ToolbarItemClick">
    <SettingsBehavior AllowFocusedRow="true" />
    <ClientSideEvents
        EndCallback="function(s,e){ if (s.cpError === true) alert('لا يمكن حذف الصنف: له حركات في الفواتير'); }"
        CustomButtonClick="function(s,e){ if (e.buttonID != 'units') return; s.SetFocusedRowIndex(e.visibleIndex);
            var id = String(s.GetRowKey(e.visibleIndex)).split('|')[0]; hf.Set('cbVal', id); callbackPanel.PerformCallback(id); popup.Show(); }"
        ToolbarItemClick="function(s,e){
            if (e.item.name == 'add_type') { e.processOnServer = false; popup_add.Show(); }
            if (e.item.name == 'add_unit') { e.processOnServer = false; ASPxPopupControl2.Show(); } }" />
    <Toolbars>
        <dx:GridViewToolbar Name="toolbar">
            <Items>
                <dx:GridViewToolbarItem Name="add_type" Text="نوع صنف جديد" />
                <dx:GridViewToolbarItem Name="add_unit" Text="وحدة جديدة" />
                <dx:GridViewToolbarItem Name="barcode_a4" Text="ملصقات A4" />
                <dx:GridViewToolbarItem Name="barcode_thr" Text="ملصق حراري" />
                <dx:GridViewToolbarItem Name="ExportToXLS" Text="تصدير XLS" />
                <dx:GridViewToolbarItem Name="ExportToXLSX" Text="تصدير XLSX" />
                <dx:GridViewToolbarItem Name="Import" Text="استيراد" />
            </Items>
        </dx:GridViewToolbar>
    </Toolbars>
    <Columns>
        <dx:BootstrapGridViewCommandColumn ShowNewButtonInHeader="true" ShowEditButton="true" ShowDeleteButton="true">
            <CustomButtons>
                <dx:BootstrapGridViewCommandColumnCustomButton ID="units" Text="الوحدات" />
            </CustomButtons>
        </dx:BootstrapGridViewCommandColumn>
        <dx:BootstrapGridViewTextColumn FieldName="name" Caption="الصنف">
            <PropertiesTextEdit>
                <ValidationSettings RequiredField-IsRequired="true" RequiredField-ErrorText="أدخل اسم الصنف" />
            </PropertiesTextEdit>
        </dx:BootstrapGridViewTextColumn>
        <dx:BootstrapGridViewComboBoxColumn FieldName="item_type_id" Caption="النوع">
            <PropertiesComboBox DataSourceID="SqlDataSource_item_type" TextField="name" ValueField="id" ValueType="System.Int32">
                <ValidationSettings RequiredField-IsRequired="true" RequiredField-ErrorText="اختر نوع الصنف" />
            </PropertiesComboBox>
        </dx:BootstrapGridViewComboBoxColumn>
        <dx:BootstrapGridViewComboBoxColumn FieldName="unit_id" Caption="الوحدة الأساسية">
            <PropertiesComboBox DataSourceID="SqlDataSource_unit" TextField="name" ValueField="id" ValueType="System.Int32" />
        </dx:BootstrapGridViewComboBoxColumn>
        <dx:BootstrapGridViewTextColumn FieldName="barcode" Caption="الباركود" />
        <dx:BootstrapGridViewComboBoxColumn FieldName="unit_item_id" Caption="الوحدة الثانية">
            <PropertiesComboBox DataSourceID="SqlDataSource_unit2" TextField="name" ValueField="id" ValueType="System.Int32" />
        </dx:BootstrapGridViewComboBoxColumn>
        <dx:BootstrapGridViewSpinEditColumn FieldName="unit_item_val" Caption="عدد الوحدات الأساسية فيها" />
        <dx:BootstrapGridViewSpinEditColumn FieldName="o_qty" Caption="الكمية الافتتاحية" />
        <dx:BootstrapGridViewSpinEditColumn FieldName="o_cost" Caption="التكلفة الافتتاحية" />
        <dx:BootstrapGridViewDateColumn FieldName="o_date" Caption="تاريخ الافتتاح">
            <PropertiesDateEdit DisplayFormatString="yyyy-MM-dd" />
        </dx:BootstrapGridViewDateColumn>
        <dx:BootstrapGridViewDateColumn FieldName="e_date" Caption="تاريخ الانتهاء">
            <PropertiesDateEdit DisplayFormatString="yyyy-MM-dd" />
        </dx:BootstrapGridViewDateColumn>
        <dx:BootstrapGridViewCheckColumn FieldName="is_active" Caption="نشط">
            <PropertiesCheckEdit ValueType="System.Int32" ValueChecked="1" ValueUnchecked="0" />
        </dx:BootstrapGridViewCheckColumn>
        <dx:BootstrapGridViewTextColumn FieldName="remarks" Caption="ملاحظات" />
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
                                    <PropertiesComboBox DataSourceID="SqlDataSource_unit" TextField="name" ValueField="id" ValueType="System.Int32">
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
                    </dx:ContentControl>
                </ContentCollection>
            </dx:BootstrapCallbackPanel>
        </dx:ContentControl>
    </ContentCollection>
</dx:BootstrapPopupControl>

<dx:BootstrapCallbackPanel ID="ASPxCallbackPanel1" runat="server" ClientInstanceName="ASPxCallbackPanel1" OnCallback="ASPxCallbackPanel1_Callback">
    <ContentCollection>
        <dx:ContentControl>
            <dx:BootstrapPopupControl ID="popup_add" runat="server" ClientInstanceName="popup_add" HeaderText="نوع صنف جديد">
                <ContentCollection>
                    <dx:ContentControl>
                        <dx:BootstrapTextBox ID="item_type_add" runat="server" />
                        <dx:BootstrapButton ID="btOK" runat="server" Text="حفظ" AutoPostBack="false">
                            <ClientSideEvents Click="function(s,e){ ASPxCallbackPanel1.PerformCallback('1'); }" />
                        </dx:BootstrapButton>
                        <dx:BootstrapButton ID="btCancel" runat="server" Text="إلغاء" AutoPostBack="false">
                            <ClientSideEvents Click="function(s,e){ popup_add.Hide(); }" />
                        </dx:BootstrapButton>
                    </dx:ContentControl>
                </ContentCollection>
            </dx:BootstrapPopupControl>
            <dx:BootstrapPopupControl ID="ASPxPopupControl2" runat="server" ClientInstanceName="ASPxPopupControl2" HeaderText="وحدة جديدة">
                <ContentCollection>
                    <dx:ContentControl>
                        <dx:ASPxTextBox ID="unit_add" runat="server" />
                        <dx:ASPxButton ID="ASPxButton1" runat="server" Text="حفظ" AutoPostBack="false">
                            <ClientSideEvents Click="function(s,e){ ASPxCallbackPanel1.PerformCallback('2'); }" />
                        </dx:ASPxButton>
                        <dx:ASPxButton ID="ASPxButton2" runat="server" Text="إلغاء" AutoPostBack="false">
                            <ClientSideEvents Click="function(s,e){ ASPxPopupControl2.Hide(); }" />
                        </dx:ASPxButton>
                    </dx:ContentControl>
                </ContentCollection>
            </dx:BootstrapPopupControl>
        </dx:ContentControl>
    </ContentCollection>
</dx:BootstrapCallbackPanel>

<asp:SqlDataSource ID="SqlDataSource_comps" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, name FROM companies ORDER BY id" />
<asp:SqlDataSource ID="SqlDataSource_item_type" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, name FROM item_type WHERE comp_id = ? ORDER BY id">
    <SelectParameters>
        <asp:ControlParameter Name="comp_id" ControlID="ASPxComboBox1" PropertyName="Value" DefaultValue="0" Type="Int32" />
    </SelectParameters>
</asp:SqlDataSource>
<asp:SqlDataSource ID="SqlDataSource_unit" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, name FROM units ORDER BY id" />
<asp:SqlDataSource ID="SqlDataSource_unit2" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, name FROM units ORDER BY id" />
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT a.id, a.name, a.item_type_id, a.is_active, a.o_qty, a.o_cost, a.o_date, a.e_date, a.remarks, a.unit_id, a.barcode,
        ui.unit_id unit_item_id, ui.u_val unit_item_val, ui.id unit_item_id_no
        FROM items a LEFT JOIN unit_item ui ON ui.item_id = a.id AND ui.unit_id &lt;&gt; a.unit_id WHERE a.comp_id = ? ORDER BY a.id, ui.id">
    <SelectParameters>
        <asp:ControlParameter Name="comp_id" ControlID="ASPxComboBox1" PropertyName="Value" DefaultValue="0" Type="Int32" />
    </SelectParameters>
</asp:SqlDataSource>
<asp:SqlDataSource ID="SqlDataSource_unit_item" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, item_id, unit_id, u_val, barcode, (SELECT name FROM units WHERE id = unit_id) unit_name, (SELECT name FROM items WHERE id = item_id) item_name
        FROM unit_item WHERE item_id = ? ORDER BY u_val, id">
    <SelectParameters>
        <asp:ControlParameter Name="item_id" ControlID="hf" PropertyName="[cbVal]" DefaultValue="0" Type="Int32" />
    </SelectParameters>
</asp:SqlDataSource>
