<%@ Control Language="C#" Inherits="mohaseb.userControls_offer_edit" %>
<%@ Register Src="~/userControls/footer_bill.ascx" TagPrefix="uc" TagName="footer_bill" %>
<script>
    // the quotation / purchase request editor's client side: panel callbacks (save 1, delete -1, totals 2, print 5),
    // the line editors' lookups
    function offer_cb(p) { offer_panel.PerformCallback(p); }

    function offer_editor(s, field) {
        var x = s.GetMainElement().closest('tr').querySelector('[data-field="' + field + '"]');
        return x ? dx.get(x.closest('[data-dx]').id) : null;
    }

    // an item chosen: its units (h_item_id), then offer_unit_end picks the first and asks for its price
    function offer_item_changed(s) {
        var unit = offer_editor(s, 'unit_id');
        if (!unit || !/^\d+$/.test(String(s.GetValue()))) return;
        h_item_id.Set('cbVal', s.GetValue());
        hf.Set('cpVal', '');
        dx.callback(unit, 'filter:');
    }

    // a unit chosen: its price (hf cpVal = -1|item|unit), answered as cpPrice
    function offer_unit_changed(s) {
        var item = offer_editor(s, 'item_id');
        if (!item || !s.GetValue()) return;
        h_item_id.Set('cbVal', -1);
        hf.Set('cpVal', '-1|' + item.GetValue() + '|' + s.GetValue());
        dx.callback(s, 'filter:');
    }

    function offer_unit_end(s) {
        if (s.cpPrice === undefined) {
            if (s.GetSelectedIndex() < 0 && s.GetItemCount() > 0) s.SetSelectedIndex(0);
            return offer_unit_changed(s);
        }
        var price = offer_editor(s, 'item_price'), qty = offer_editor(s, 'qty');
        if (price) price.SetValue(s.cpPrice);
        if (!qty.GetValue()) qty.SetValue(1);
        offer_line_changed(s);
    }

    // a line goes to the grid (its batch update) once it has an item, a unit, a quantity and a price
    function offer_line_changed(s) {
        var row = s.GetMainElement().closest('tr');
        var v = function (f) { var e = offer_editor(s, f); return e ? e.GetValue() : null; };
        if (row.dataset.keys || (v('item_id') !== null && v('unit_id') && v('qty') && v('item_price') !== null)) offer_grid.UpdateEdit();
    }

    function offer_row_added(s, e) {
        setTimeout(function () { s.batchEditApi.SetCellValue(e.visibleIndex, 'tax_id', hf_tax_id.Get('cbVal')); });
    }

    // the grid's lines stored: the totals again (callback 2)
    function offer_grid_end(s) { offer_cb('2'); }

    function offer_end(s) {
        if (s.cp_redirect) window.open(s.cp_redirect_url, '_blank');
        if (s.cp_error) alert('لم يحفظ العرض');
    }
</script>
<dx:BootstrapCallbackPanel ID="ASPxCallbackPanel1" runat="server" ClientInstanceName="offer_panel" OnCallback="ASPxCallbackPanel1_Callback">
    <ClientSideEvents EndCallback="offer_end" />
    <ContentCollection><dx:PanelContent>
        <dx:ASPxHiddenField ID="hf" runat="server" ClientInstanceName="hf" />
        <dx:ASPxHiddenField ID="h_item_id" runat="server" ClientInstanceName="h_item_id" />
        <dx:ASPxHiddenField ID="hf_opt" runat="server" ClientInstanceName="hf_opt" />
        <dx:ASPxHiddenField ID="hf_tr_type" runat="server" ClientInstanceName="hf_tr_type" />
        <dx:ASPxHiddenField ID="hf_end_date" runat="server" ClientInstanceName="hf_end_date" />
        <dx:ASPxHiddenField ID="hf_tax_id" runat="server" ClientInstanceName="hf_tax_id" />
        <dx:BootstrapTextBox ID="tr_id" runat="server" ClientVisible="false" />
        <dx:BootstrapTextBox ID="h_comp_id" runat="server" ClientInstanceName="h_comp_id" ClientVisible="false" />
        <dx:BootstrapFormLayout ID="ASPxFormLayout1" runat="server" DataSourceID="SqlDataSource1" OnLayoutItemDataBound="ASPxFormLayout1_LayoutItemDataBound">
            <Items>
                <dx:BootstrapLayoutGroup Name="form_title" Caption="عرض سعر" ColCount="4">
                    <Items>
                        <dx:BootstrapLayoutItem FieldName="doc_ref_no" Caption="رقم المستند">
                            <ContentCollection><dx:ContentControl><dx:BootstrapSpinEdit ID="doc_ref_no" runat="server" /></dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                        <dx:BootstrapLayoutItem FieldName="date_" Caption="التاريخ">
                            <ContentCollection><dx:ContentControl><dx:BootstrapDateEdit ID="date_" runat="server" /></dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                        <dx:BootstrapLayoutItem FieldName="br_name" Caption="الفرع">
                            <ContentCollection><dx:ContentControl>
                                <dx:BootstrapComboBox ID="br_name" runat="server" DataSourceID="SqlDataSource_branches" TextField="name" ValueField="id" ValueType="System.Int32" />
                            </dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                        <dx:BootstrapLayoutItem FieldName="curr" Caption="العملة">
                            <ContentCollection><dx:ContentControl>
                                <dx:BootstrapComboBox ID="curr" runat="server" DataSourceID="SqlDataSource_curr" TextField="name" ValueField="id" ValueType="System.Int32">
                                    <ClientSideEvents ValueChanged="function () { offer_cb('2'); }" />
                                </dx:BootstrapComboBox>
                            </dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                        <dx:BootstrapLayoutItem Name="l_cus_name" FieldName="cus_name" Caption="العميل" ColSpan="2">
                            <ContentCollection><dx:ContentControl>
                                <dx:BootstrapComboBox ID="cus_name" runat="server" ClientInstanceName="cus_name" DataSourceID="SqlDataSource_accounts" TextField="acc_name" ValueField="id"
                                    DropDownStyle="DropDown" />
                            </dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                        <dx:BootstrapLayoutItem FieldName="fund_name" Caption="الصندوق">
                            <ContentCollection><dx:ContentControl><dx:ASPxHyperLink ID="fund_name" runat="server" /></dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                        <dx:BootstrapLayoutItem FieldName="remarks" Caption="ملاحظات" ColSpan="2">
                            <ContentCollection><dx:ContentControl><dx:BootstrapTextBox ID="remarks" runat="server" /></dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                    </Items>
                </dx:BootstrapLayoutGroup>
                <dx:BootstrapLayoutItem Caption="الأصناف" ShowCaption="false">
                    <ContentCollection><dx:ContentControl>
                        <dx:BootstrapGridView ID="ASPxGridView1" runat="server" ClientInstanceName="offer_grid" DataSourceID="SqlDataSource_gv" KeyFieldName="id" AutoGenerateColumns="False"
                            OnBatchUpdate="ASPxGridView1_BatchUpdate" OnRowValidating="ASPxGridView1_RowValidating" OnInitNewRow="ASPxGridView1_InitNewRow"
                            OnRowUpdating="ASPxGridView1_RowUpdating" OnRowDeleting="ASPxGridView1_RowDeleting" OnRowDeleted="ASPxGridView1_RowDeleted"
                            OnCustomColumnDisplayText="ASPxGridView1_CustomColumnDisplayText">
                            <SettingsEditing Mode="Batch" />
                            <SettingsPager Mode="ShowAllRecords" />
                            <Settings ShowFooter="true" />
                            <ClientSideEvents BatchEditRowInserting="offer_row_added" BatchEditRowDeleting="function () { setTimeout(function () { offer_grid.UpdateEdit(); }); }" EndCallback="offer_grid_end" />
                            <Columns>
                                <dx:BootstrapGridViewCommandColumn ShowNewButtonInHeader="true" ShowDeleteButton="true" />
                                <dx:BootstrapGridViewComboBoxColumn FieldName="item_id" Caption="الصنف">
                                    <PropertiesComboBox DataSourceID="SqlDataSource_items" TextField="name" ValueField="item_id" ValueType="System.Int32" DropDownStyle="DropDown" ClientInstanceName="offer_item">
                                        <ClientSideEvents ValueChanged="offer_item_changed" />
                                    </PropertiesComboBox>
                                </dx:BootstrapGridViewComboBoxColumn>
                                <dx:BootstrapGridViewComboBoxColumn FieldName="unit_id" Caption="الوحدة">
                                    <EditItemTemplate>
                                        <dx:BootstrapComboBox ID="unit_id" runat="server" ClientInstanceName="offer_unit" TextField="name" ValueField="name"
                                            OnItemsRequestedByFilterCondition="OnItemsRequestedByFilterCondition" OnItemRequestedByValue="OnItemRequestedByValue">
                                            <ClientSideEvents ValueChanged="offer_unit_changed" EndCallback="offer_unit_end" />
                                        </dx:BootstrapComboBox>
                                    </EditItemTemplate>
                                </dx:BootstrapGridViewComboBoxColumn>
                                <dx:BootstrapGridViewSpinEditColumn FieldName="qty" Caption="الكمية">
                                    <PropertiesSpinEdit><ClientSideEvents ValueChanged="offer_line_changed" /></PropertiesSpinEdit>
                                </dx:BootstrapGridViewSpinEditColumn>
                                <dx:BootstrapGridViewSpinEditColumn FieldName="item_price" Caption="السعر">
                                    <PropertiesSpinEdit><ClientSideEvents ValueChanged="offer_line_changed" /></PropertiesSpinEdit>
                                </dx:BootstrapGridViewSpinEditColumn>
                                <dx:BootstrapGridViewSpinEditColumn FieldName="item_total" Caption="الإجمالي" ReadOnly="true" />
                                <dx:BootstrapGridViewComboBoxColumn FieldName="tax_id" Caption="الضريبة">
                                    <PropertiesComboBox DataSourceID="SqlDataSource_tax" TextField="name" ValueField="id" ValueType="System.Int32">
                                        <ClientSideEvents ValueChanged="offer_line_changed" />
                                    </PropertiesComboBox>
                                </dx:BootstrapGridViewComboBoxColumn>
                                <dx:BootstrapGridViewTextColumn FieldName="remark" Caption="ملاحظة">
                                    <PropertiesTextEdit><ClientSideEvents ValueChanged="offer_line_changed" /></PropertiesTextEdit>
                                </dx:BootstrapGridViewTextColumn>
                                <dx:BootstrapGridViewDateColumn FieldName="e_date" Caption="تاريخ الصلاحية" Visible="false" />
                                <dx:BootstrapGridViewDateColumn FieldName="item_date" Caption="تاريخ الصلاحية" Visible="false" />
                                                            </Columns>
                            <TotalSummary>
                                <dx:ASPxSummaryItem FieldName="item_total" SummaryType="Sum" Tag="C1_Sum" ShowInColumn="item_total" DisplayFormat="{0:n2}" />
                                <dx:ASPxSummaryItem FieldName="t_val" SummaryType="Sum" Tag="C2_Sum" ShowInColumn="tax_id" DisplayFormat="{0:n2}" />
                                <dx:ASPxSummaryItem FieldName="d_val" SummaryType="Sum" Tag="C3_Sum" />
                            </TotalSummary>
                        </dx:BootstrapGridView>
                    </dx:ContentControl></ContentCollection>
                </dx:BootstrapLayoutItem>
                <dx:BootstrapLayoutGroup Caption="الإجماليات" ColCount="4">
                    <Items>
                        <dx:BootstrapLayoutItem FieldName="discount_type" Caption="نوع الخصم">
                            <ContentCollection><dx:ContentControl>
                                <dx:BootstrapRadioButtonList ID="discount_type" runat="server" DataSourceID="SqlDataSource_discount_type" TextField="name" ValueField="id" RepeatDirection="Horizontal">
                                    <ClientSideEvents ValueChanged="function () { offer_cb('2'); }" />
                                </dx:BootstrapRadioButtonList>
                            </dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                        <dx:BootstrapLayoutItem FieldName="discount" Caption="الخصم">
                            <ContentCollection><dx:ContentControl>
                                <dx:BootstrapSpinEdit ID="discount" runat="server"><ClientSideEvents ValueChanged="function () { offer_cb('2'); }" /></dx:BootstrapSpinEdit>
                            </dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                    </Items>
                </dx:BootstrapLayoutGroup>
                <dx:BootstrapLayoutItem ShowCaption="false">
                    <ContentCollection><dx:ContentControl>
                        <dx:BootstrapButton ID="btn_add" runat="server" Text="حفظ" AutoPostBack="false"><ClientSideEvents Click="function () { offer_cb('1'); }" /></dx:BootstrapButton>
                        <dx:BootstrapButton ID="btn_print" runat="server" Text="طباعة" AutoPostBack="false"><ClientSideEvents Click="function () { offer_cb('5'); }" /></dx:BootstrapButton>
                        <dx:BootstrapButton ID="btn_delete" runat="server" Text="حذف" AutoPostBack="false">
                            <ClientSideEvents Click="function () { if (confirm('هل تريد حذف العرض؟')) offer_cb('-1'); }" />
                        </dx:BootstrapButton>
                    </dx:ContentControl></ContentCollection>
                </dx:BootstrapLayoutItem>
            </Items>
        </dx:BootstrapFormLayout>
        <uc:footer_bill ID="footer_bill" runat="server" />
        <script>footer_bill_show([<%= GetTotalSummaryValue1() %>, <%= GetTotalSummaryValue2() %>, <%= GetTotalSummaryValue3() %>, 0, <%= GetTotalSummaryValue_total() %>]);</script>
    </dx:PanelContent></ContentCollection>
</dx:BootstrapCallbackPanel>

<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT a.bill_no2 doc_ref_no, a.date_, a.br_id br_name, a.curr_id curr, COALESCE(a.cus_id::text, a.param2) cus_name, a.remarks,
        a.discount_id discount_type, a.d_amount discount, COALESCE((SELECT name FROM customers WHERE id = a.cash_id AND comp_id = a.comp_id), '') fund_name
        FROM bills2 a WHERE a.id = ? AND a.tr_type = ? AND a.comp_id = ?">
    <SelectParameters>
        <asp:SessionParameter Name="offer_tr_id" SessionField="offer_tr_id" />
        <asp:Parameter Name="tr_type" />
        <asp:SessionParameter Name="comp_id" SessionField="comp_id" />
    </SelectParameters>
</asp:SqlDataSource>
<asp:SqlDataSource ID="SqlDataSource_gv" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT no_ id, item_id, (SELECT name FROM units WHERE id = unit_id) unit_id, qty, price * COALESCE(u_val, 1) item_price,
        qty * price * COALESCE(u_val, 1) item_total, remark, tax_id, t_val * COALESCE(tax_type_id, 1) t_val, d_val, e_date, e_date item_date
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
<asp:SqlDataSource ID="SqlDataSource_accounts" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, name acc_name FROM customers WHERE comp_id = ? AND acc_p_id::text NOT LIKE '121%' ORDER BY acc_no">
    <SelectParameters><asp:SessionParameter Name="comp_id" SessionField="comp_id" /></SelectParameters>
</asp:SqlDataSource>
<asp:SqlDataSource ID="SqlDataSource_curr" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, name FROM currency ORDER BY id" />
<asp:SqlDataSource ID="SqlDataSource_tax" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, name FROM tax ORDER BY id" />
<asp:SqlDataSource ID="SqlDataSource_discount_type" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, name FROM discount_type ORDER BY id" />
