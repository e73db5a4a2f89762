<%@ Control Language="C#" Inherits="userControls_account_tree2_cc" %>
<div class="form-inline">
    <label>الشركة</label>
    <dx:BootstrapComboBox ID="ASPxComboBox1" runat="server" DataSourceID="SqlDataSource_comps" TextField="name" ValueField="id" ValueType="System.Int32">
        <ClientSideEvents SelectedIndexChanged="function(s, e) { tree_panel.PerformCallback('1'); grid.PerformCallback(''); }" />
    </dx:BootstrapComboBox>
    <label>بحث</label>
    <dx:BootstrapComboBox ID="ASPxComboBox2" runat="server" ValueField="acc_parent" TextFormatString="{0} {1}"
        OnItemsRequestedByFilterCondition="ASPxComboBox_OnItemsRequestedByFilterCondition_SQL" OnItemRequestedByValue="ASPxComboBox_OnItemRequestedByValue_SQL">
        <Columns>
            <dx:ListBoxColumn FieldName="acc_id" Caption="رقم مركز التكلفة" />
            <dx:ListBoxColumn FieldName="acc_name" Caption="إسم مركز التكلفة" />
            <dx:ListBoxColumn FieldName="acc_parent" Caption="مركز التكلفة الرئيسي" />
        </Columns>
        <ClientSideEvents SelectedIndexChanged="function(s, e) { grid.PerformCallback(s.GetValue() || ''); }" />
    </dx:BootstrapComboBox>
    <label>أقل عدد أحرف للبحث</label>
    <dx:BootstrapSpinEdit ID="FilterMinLengthSpinEdit" runat="server" Number="0" OnValueChanged="FilterMinLengthSpinEdit_ValueChanged" />
</div>
<div class="row">
    <div class="col-md-4">
        <dx:BootstrapCallbackPanel ID="ASPxCallbackPanel1" runat="server" ClientInstanceName="tree_panel" OnCallback="ASPxCallbackPanel1_Callback">
            <ContentCollection>
                <dx:ContentControl>
                    <dx:ASPxTreeView ID="treeView" runat="server" OnVirtualModeCreateChildren="treeView_VirtualModeCreateChildren" OnExpandedChanging="treeView_ExpandedChanging">
                        <ClientSideEvents NodeClick="function(s, e) { grid.PerformCallback(e.node.GetText()); }" />
                    </dx:ASPxTreeView>
                </dx:ContentControl>
            </ContentCollection>
        </dx:BootstrapCallbackPanel>
    </div>
    <div class="col-md-8">
        <dx:BootstrapGridView ID="ASPxGridView1" runat="server" ClientInstanceName="grid" DataSourceID="SqlDataSource1" KeyFieldName="id" AutoGenerateColumns="False"
            OnRowInserting="ASPxGridView1_RowInserting" OnRowUpdating="ASPxGridView1_RowUpdating" OnInitNewRow="ASPxGridView1_InitNewRow"
            OnCustomCallback="ASPxGridView1_CustomCallback" OnCellEditorInitialize="ASPxGridView1_CellEditorInitialize" OnDataBinding="ASPxGridView1_DataBinding"
            OnToolbarItemClick="ASPxGridView1_ToolbarItemClick">
            <ClientSideEvents EndCallback="function(s, e) { if (s.cpParentValue !== undefined) tree_panel.PerformCallback('1'); }" />
            <Toolbars>
                <dx:GridViewToolbar Name="toolbar">
                    <Items>
                        <dx:GridViewToolbarItem Name="Print" Text="طباعة" />
                    </Items>
                </dx:GridViewToolbar>
            </Toolbars>
            <Columns>
                <dx:BootstrapGridViewCommandColumn ShowNewButtonInHeader="true" ShowEditButton="true" />
                <dx:BootstrapGridViewTextColumn FieldName="acc_no" Caption="رقم مركز التكلفة" ReadOnly="true" />
                <dx:BootstrapGridViewTextColumn FieldName="acc_name" Caption="إسم مركز التكلفة">
                    <PropertiesTextEdit>
                        <ValidationSettings RequiredField-IsRequired="true" RequiredField-ErrorText="أدخل اسم مركز التكلفة" />
                    </PropertiesTextEdit>
                </dx:BootstrapGridViewTextColumn>
                <dx:BootstrapGridViewComboBoxColumn FieldName="acc_type" Caption="نوع الحساب">
                    <PropertiesComboBox ValueType="System.Int32">
                        <Items>
                            <dx:ListEditItem Text="رئيسي" Value="0" />
                            <dx:ListEditItem Text="فرعي" Value="1" />
                        </Items>
                        <ValidationSettings RequiredField-IsRequired="true" RequiredField-ErrorText="اختر نوع الحساب" />
                    </PropertiesComboBox>
                </dx:BootstrapGridViewComboBoxColumn>
                <dx:BootstrapGridViewComboBoxColumn FieldName="parent_id" Caption="مركز التكلفة الرئيسي">
                    <PropertiesComboBox DataSourceID="SqlDataSource_account_parent" TextField="name" ValueField="id" ValueType="System.Int32">
                        <ValidationSettings RequiredField-IsRequired="true" RequiredField-ErrorText="اختر مركز التكلفة الرئيسي" />
                    </PropertiesComboBox>
                </dx:BootstrapGridViewComboBoxColumn>
            </Columns>
        </dx:BootstrapGridView>
    </div>
</div>
<asp:SqlDataSource ID="SqlDataSource_comps" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, name FROM companies ORDER BY id" />
<asp:SqlDataSource ID="SqlDataSource_account_parent" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, name FROM cc_account_tree WHERE comp_id = ? ORDER BY id::text">
    <SelectParameters>
        <asp:ControlParameter Name="comp_id" ControlID="ASPxComboBox1" PropertyName="Value" />
    </SelectParameters>
</asp:SqlDataSource>
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT * FROM (SELECT a.id_no id, a.name acc_name, a.acc_p_id parent_id, 1 acc_type, a.acc_no FROM cc_customers a WHERE a.acc_p_id = ? AND a.comp_id = ?
        UNION ALL SELECT id, name, parent_id, 0, id::bigint FROM cc_account_tree WHERE parent_id = ? AND comp_id = ?) a ORDER BY acc_no::text">
    <SelectParameters>
        <asp:SessionParameter Name="acc_p_id" SessionField="cc_parent_id" DefaultValue="0" />
        <asp:ControlParameter Name="comp_id" ControlID="ASPxComboBox1" PropertyName="Value" />
        <asp:SessionParameter Name="parent_id" SessionField="cc_parent_id" DefaultValue="0" />
        <asp:ControlParameter Name="comp_id2" ControlID="ASPxComboBox1" PropertyName="Value" />
    </SelectParameters>
</asp:SqlDataSource>
