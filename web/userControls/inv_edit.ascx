<%@ Control Language="C#" Inherits="userControls_inv_edit" %>
<%@ Register Src="~/userControls/footer_bill.ascx" TagPrefix="uc" TagName="footer_bill" %>
<%@ Register Src="~/userControls/add_item.ascx" TagPrefix="uc" TagName="add_item" %>
<%@ Register Src="~/userControls/add_account.ascx" TagPrefix="uc" TagName="add_account" %>
<%@ Register Src="~/userControls/add_cash_account.ascx" TagPrefix="uc" TagName="add_cash_account" %>
<script>
    // the count sheet's client side: panel callbacks (save 1, delete -1, totals 2, print 5, branch 7, an unknown item's name)
    function inv_cb(p) { inv_panel.PerformCallback(p); }

    function inv_editor(s, field) {
        var x = s.GetMainElement().closest('tr').querySelector('[data-field="' + field + '"]');
        return x ? dx.get(x.closest('[data-dx]').id) : null;
    }

    // an item chosen: its units (h_item_id); inv_unit_end picks the first
    function inv_item_changed(s) {
        var unit = inv_editor(s, 'unit_id');
        if (!unit || !/^\d+$/.test(String(s.GetValue()))) return;
        h_item_id.Set('cbVal', s.GetValue());
        dx.callback(unit, 'filter:');
    }

    function inv_item_left(s, e) {
        if (e.htmlEvent.relatedTarget && s.GetMainElement().contains(e.htmlEvent.relatedTarget)) return;
        var v = s.GetValue();
        if (v !== null && !/^\d+$/.test(String(v))) inv_cb(String(v));
    }

    function inv_unit_end(s) {
        if (s.GetSelectedIndex() < 0 && s.GetItemCount() > 0) s.SetSelectedIndex(0);
        var qty = inv_editor(s, 'qty');
        if (!qty.GetValue()) qty.SetValue(1);
        inv_line_changed(s);
    }

    // a line goes to the grid (its batch update) once it has an item, a unit and a quantity
    function inv_line_changed(s) {
        var row = s.GetMainElement().closest('tr');
        var v = function (f) { var e = inv_editor(s, f); return e ? e.GetValue() : null; };
        if (row.dataset.keys || (v('item_id') !== null && v('unit_id') && v('qty'))) inv_grid.UpdateEdit();
    }

    // the grid's lines stored: an unknown item's name to the panel (add-item popup), else the totals again (callback 2)
    function inv_grid_end(s) { inv_cb(s.cpAddAccount ? s.cpCusName : '2'); }

    function inv_end(s) {
        if (s.cp_redirect) window.open(s.cp_redirect_url, '_blank');
        if (s.cp_add_item) add_item_show(s.cp_add_item, function () { inv_cb('-300'); });
        if (s.cp_error) alert('لم يحفظ الجرد');
    }
</script>
<dx:BootstrapCallbackPanel ID="ASPxCallbackPanel1" runat="server" ClientInstanceName="inv_panel" OnCallback="ASPxCallbackPanel1_Callback">
    <ClientSideEvents EndCallback="inv_end" />
    <ContentCollection><dx:PanelContent>
        <dx:ASPxHiddenField ID="hf" runat="server" ClientInstanceName="hf" />
        <dx:ASPxHiddenField ID="h_item_id" runat="server" ClientInstanceName="h_item_id" />
        <dx:ASPxHiddenField ID="hf_opt" runat="server" ClientInstanceName="hf_opt" />
        <dx:ASPxHiddenField ID="hf_tr_type" runat="server" ClientInstanceName="hf_tr_type" />
        <dx:ASPxHiddenField ID="hf_end_date" runat="server" ClientInstanceName="hf_end_date" />
        <dx:BootstrapTextBox ID="tr_id" runat="server" ClientVisible="false" />
        <dx:BootstrapTextBox ID="h_comp_id" runat="server" ClientVisible="false" />
        <dx:BootstrapFormLayout ID="ASPxFormLayout1" runat="server" DataSourceID="SqlDataSource1" OnLayoutItemDataBound="ASPxFormLayout1_LayoutItemDataBound">
            <Items>
                <dx:BootstrapLayoutGroup Name="form_title" Caption="جرد مخزني" ColCount="4">
                    <Items>
                        <dx:BootstrapLayoutItem FieldName="doc_ref_no" Caption="رقم الجرد">
                            <ContentCollection><dx:ContentControl><dx:BootstrapSpinEdit ID="doc_ref_no" runat="server" /></dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                        <dx:BootstrapLayoutItem FieldName="date_" Caption="التاريخ">
                            <ContentCollection><dx:ContentControl><dx:BootstrapDateEdit ID="date_" runat="server" /></dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                        <dx:BootstrapLayoutItem FieldName="br_name" Caption="الفرع">
                            <ContentCollection><dx:ContentControl>
                                <dx:BootstrapComboBox ID="br_name" runat="server" DataSourceID="SqlDataSource_branches" TextField="name" ValueField="id" ValueType="System.Int32">
                                    <ClientSideEvents ValueChanged="function () { inv_cb('7'); }" />
                                </dx:BootstrapComboBox>
                            </dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                        <dx:BootstrapLayoutItem FieldName="remarks" Caption="ملاحظات">
                            <ContentCollection><dx:ContentControl><dx:BootstrapTextBox ID="remarks" runat="server" /></dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                    </Items>
                </dx:BootstrapLayoutGroup>
                <dx:BootstrapLayoutItem Caption="الأصناف" ShowCaption="false">
                    <ContentCollection><dx:ContentControl>
                        <dx:BootstrapGridView ID="ASPxGridView1" runat="server" ClientInstanceName="inv_grid" DataSourceID="SqlDataSource_gv" KeyFieldName="id" AutoGenerateColumns="False"
                            OnBatchUpdate="ASPxGridView1_BatchUpdate" OnRowValidating="ASPxGridView1_RowValidating" OnInitNewRow="ASPxGridView1_InitNewRow"
                            OnRowUpdating="ASPxGridView1_RowUpdating" OnRowDeleting="ASPxGridView1_RowDeleting" OnRowDeleted="ASPxGridView1_RowDeleted"
                            OnCustomColumnDisplayText="ASPxGridView1_CustomColumnDisplayText">
                            <SettingsEditing Mode="Batch" />
                            <SettingsPager Mode="ShowAllRecords" />
                            <Settings ShowFooter="true" />
                            <ClientSideEvents BatchEditRowDeleting="function () { setTimeout(function () { inv_grid.UpdateEdit(); }); }" EndCallback="inv_grid_end" />
                            <Columns>
                                <dx:BootstrapGridViewCommandColumn ShowNewButtonInHeader="true" ShowDeleteButton="true" />
                                <dx:BootstrapGridViewComboBoxColumn FieldName="item_id" Caption="الصنف">
                                    <PropertiesComboBox DataSourceID="SqlDataSource_items" TextField="name" ValueField="item_id" ValueType="System.Int32" DropDownStyle="DropDown" ClientInstanceName="inv_item">
                                        <ClientSideEvents ValueChanged="inv_item_changed" LostFocus="inv_item_left" />
                                    </PropertiesComboBox>
                                </dx:BootstrapGridViewComboBoxColumn>
                                <dx:BootstrapGridViewComboBoxColumn FieldName="unit_id" Caption="الوحدة">
                                    <EditItemTemplate>
                                        <dx:BootstrapComboBox ID="unit_id" runat="server" ClientInstanceName="inv_unit" TextField="name" ValueField="name"
                                            OnItemsRequestedByFilterCondition="OnItemsRequestedByFilterCondition" OnItemRequestedByValue="OnItemRequestedByValue">
                                            <ClientSideEvents ValueChanged="inv_line_changed" EndCallback="inv_unit_end" />
                                        </dx:BootstrapComboBox>
                                    </EditItemTemplate>
                                </dx:BootstrapGridViewComboBoxColumn>
                                <dx:BootstrapGridViewSpinEditColumn FieldName="qty" Caption="الكمية المجرودة">
                                    <PropertiesSpinEdit><ClientSideEvents ValueChanged="inv_line_changed" /></PropertiesSpinEdit>
                                </dx:BootstrapGridViewSpinEditColumn>
                                <dx:BootstrapGridViewTextColumn FieldName="remark" Caption="ملاحظة">
                                    <PropertiesTextEdit><ClientSideEvents ValueChanged="inv_line_changed" /></PropertiesTextEdit>
                                </dx:BootstrapGridViewTextColumn>
                                <dx:BootstrapGridViewDateColumn FieldName="item_date" Caption="تاريخ الصلاحية" Visible="false" />
                            </Columns>
                            <TotalSummary>
                                <dx:ASPxSummaryItem FieldName="qty" SummaryType="Sum" Tag="C1_Sum" ShowInColumn="qty" DisplayFormat="{0:n2}" />
                                <dx:ASPxSummaryItem FieldName="t_val" SummaryType="Sum" Tag="C2_Sum" />
                                <dx:ASPxSummaryItem FieldName="d_val" SummaryType="Sum" Tag="C3_Sum" />
                            </TotalSummary>
                        </dx:BootstrapGridView>
                    </dx:ContentControl></ContentCollection>
                </dx:BootstrapLayoutItem>
                <dx:BootstrapLayoutItem ShowCaption="false">
                    <ContentCollection><dx:ContentControl>
                        <dx:BootstrapButton ID="btn_add" runat="server" Text="حفظ" AutoPostBack="false"><ClientSideEvents Click="function () { inv_cb('1'); }" /></dx:BootstrapButton>
                        <dx:BootstrapButton ID="btn_print" runat="server" Text="طباعة" AutoPostBack="false"><ClientSideEvents Click="function () { inv_cb('5'); }" /></dx:BootstrapButton>
                        <dx:BootstrapButton ID="btn_delete" runat="server" Text="حذف" AutoPostBack="false">
                            <ClientSideEvents Click="function () { if (confirm('هل تريد حذف الجرد؟')) inv_cb('-1'); }" />
                        </dx:BootstrapButton>
                    </dx:ContentControl></ContentCollection>
                </dx:BootstrapLayoutItem>
            </Items>
        </dx:BootstrapFormLayout>
        <uc:footer_bill ID="footer_bill1" runat="server" />
        <script>footer_bill_show([<%= GetTotalSummaryValue1() %>, <%= GetTotalSummaryValue2() %>, <%= GetTotalSummaryValue3() %>, 0, <%= GetTotalSummaryValue_total() %>]);</script>
    </dx:PanelContent></ContentCollection>
</dx:BootstrapCallbackPanel>
<uc:add_item ID="add_item" runat="server" />
<uc:add_account ID="add_account" runat="server" />
<uc:add_cash_account ID="add_cash_account" runat="server" />

<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT a.bill_no2 doc_ref_no, a.date_, a.br_id br_name, a.remarks FROM bills2 a WHERE a.id = ? AND a.tr_type = ? AND a.comp_id = ?">
    <SelectParameters>
        <asp:Parameter Name="tr_id" />
        <asp:Parameter Name="tr_type" />
        <asp:SessionParameter Name="comp_id" SessionField="comp_id" />
    </SelectParameters>
</asp:SqlDataSource>
<asp:SqlDataSource ID="SqlDataSource_gv" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT no_ id, item_id, (SELECT name FROM units WHERE id = unit_id) unit_id, qty, remark, e_date item_date, t_val, d_val
        FROM items_temp WHERE session_id = ? AND user_id = ? ORDER BY no_">
    <SelectParameters>
        <asp:SessionParameter Name="session_id" SessionField="session_id" />
        <asp:SessionParameter Name="user_id" SessionField="user_id" />
    </SelectParameters>
</asp:SqlDataSource>
<asp:SqlDataSource ID="SqlDataSource_items" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id item_id, name FROM items WHERE comp_id = ? AND is_active = 1 ORDER BY name">
    <SelectParameters><asp:SessionParameter Name="comp_id" SessionField="comp_id" /></SelectParameters>
</asp:SqlDataSource>
<asp:SqlDataSource ID="SqlDataSource_units" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT b.name FROM unit_item a JOIN units b ON b.id = a.unit_id WHERE a.item_id = ? ORDER BY a.u_val, b.id">
    <SelectParameters><asp:Parameter Name="item_id" /></SelectParameters>
</asp:SqlDataSource>
<asp:SqlDataSource ID="SqlDataSource_branches" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, name FROM branches WHERE comp_id = ? ORDER BY id">
    <SelectParameters><asp:SessionParameter Name="comp_id" SessionField="comp_id" /></SelectParameters>
</asp:SqlDataSource>
