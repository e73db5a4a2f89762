<%@ Control Language="C#" Inherits="userControls_bill_edit" %>
<%@ Register Src="~/userControls/footer_bill.ascx" TagPrefix="uc" TagName="footer_bill" %>
<%@ Register Src="~/userControls/add_item.ascx" TagPrefix="uc" TagName="add_item" %>
<%@ Register Src="~/userControls/add_account.ascx" TagPrefix="uc" TagName="add_account" %>
<%@ Register Src="~/userControls/add_cash_account.ascx" TagPrefix="uc" TagName="add_cash_account" %>
<%@ Register Src="~/userControls/add_curr_price.ascx" TagPrefix="uc" TagName="add_curr_price" %>
<%@ Register Src="~/userControls/info/keyboard.ascx" TagPrefix="uc" TagName="keyboard" %>
<script>
    // the bill editor's client side: panel callbacks (save 1, delete -1, totals 2, fund 3, cash/credit 4, print 5, return 6,
    // branch 7, lines 10, paid amount 11/12, journal 20, an unknown item's name), the line editors' lookups and the popups
    function bill_cb(p) { bill_panel.PerformCallback(p); }

    // the editor of a field in the same grid row as s
    function bill_editor(s, field) {
        var x = s.GetMainElement().closest('tr').querySelector('[data-field="' + field + '"]');
        return x ? dx.get(x.closest('[data-dx]').id) : null;
    }

    // an item chosen: its units (h_item_id), then bill_unit_end picks the first and asks for its price
    function bill_item_changed(s) {
        var unit = bill_editor(s, 'unit_id');
        if (!unit || !/^\d+$/.test(String(s.GetValue()))) return;
        h_item_id.Set('cbVal', s.GetValue());
        dx.callback(unit, 'filter:');
    }

    // a name typed that is no item: the panel is asked about it (an unknown one opens the add-item popup)
    function bill_item_left(s, e) {
        if (e.htmlEvent.relatedTarget && s.GetMainElement().contains(e.htmlEvent.relatedTarget)) return;
        var v = s.GetValue();
        if (v !== null && !/^\d+$/.test(String(v))) bill_cb(String(v));
    }

    // a unit chosen: its price in the bill's currency (hf cpVal = -1|item|unit), answered as cpPrice
    function bill_unit_changed(s) {
        var item = bill_editor(s, 'item_id');
        if (!item || !s.GetValue()) return;
        h_item_id.Set('cbVal', -1);
        hf.Set('cpVal', '-1|' + item.GetValue() + '|' + s.GetValue());
        dx.callback(s, 'filter:');
    }

    // a saved line's unit list is asked for when it is entered (its price stays)
    var bill_units_only = false;
    function bill_unit_focus(s) {
        var item = bill_editor(s, 'item_id');
        if (!item || !s.GetMainElement().closest('tr').dataset.keys || s.GetItemCount() > 1) return;
        bill_units_only = true;
        h_item_id.Set('cbVal', item.GetValue());
        dx.callback(s, 'filter:');
    }

    function bill_unit_end(s) {
        if (bill_units_only) return bill_units_only = false;
        if (s.cpPrice === undefined) {
            if (s.GetSelectedIndex() < 0 && s.GetItemCount() > 0) s.SetSelectedIndex(0);
            return bill_unit_changed(s);
        }
        var price = bill_editor(s, 'item_price'), qty = bill_editor(s, 'qty');
        price.SetValue(s.cpPrice);
        if (hf_item_price.Get('cbVal') === '0') price.SetEnabled(false);
        if (!qty.GetValue()) qty.SetValue(1);
        bill_line_changed(s);
    }

    // a line goes to the server (grid batch, callback 10) once it has an item, a unit, a quantity and a price
    function bill_line_changed(s) {
        var row = s.GetMainElement().closest('tr');
        var v = function (f) { var e = bill_editor(s, f); return e ? e.GetValue() : null; };
        if (row.dataset.keys || (v('item_id') !== null && v('unit_id') && v('qty') && v('item_price') !== null)) bill_cb('10');
    }

    function bill_row_added(s, e) {
        setTimeout(function () { s.batchEditApi.SetCellValue(e.visibleIndex, 'tax_id', hf_tax_id.Get('cbVal')); });
    }

    function bill_end(s) {
        if (s.cp_redirect) window.open(s.cp_redirect_url, '_blank');
        if (s.cp_add_item) add_item_show(s.cp_add_item, function () { bill_cb('-300'); });
        if (s.cp_add_account !== undefined) add_account_show(s.cp_add_account, function () { bill_cb('1'); }, hf_tr_type.Get('cbVal') == '2' ? 221 : 122);
        if (s.cp_add_curr) add_curr_price_show(s.cp_add_curr, s.cp_add_curr_date, function () { bill_cb('1'); });
        if (s.cp_info) keyboard_bill_info('');
        if (s.cp_error) alert('لم تحفظ الفاتورة');
        if (bill_grid.cpAddAccount) bill_cb(bill_grid.cpCusName);
        }

    // the fund link opens the cash accounts; the chosen one goes to the server in hf cbVal (callback 3)
    function bill_init() {
        if (!hf.Get('cbVal')) hf.Set('cbVal', fund_name.GetText());
        fund_name.GetMainElement().onclick = function (e) {
            e.preventDefault();
            add_cash_account_show(h_comp_id.GetValue(), function (name) { fund_name.SetText(name); hf.Set('cbVal', name); bill_cb('3'); });
        };
    }
</script>
<dx:BootstrapCallbackPanel ID="ASPxCallbackPanel1" runat="server" ClientInstanceName="bill_panel" OnCallback="ASPxCallbackPanel1_Callback">
    <ClientSideEvents EndCallback="bill_end" />
    <ContentCollection><dx:PanelContent>
        <dx:ASPxHiddenField ID="hf" runat="server" ClientInstanceName="hf" />
        <dx:ASPxHiddenField ID="h_item_id" runat="server" ClientInstanceName="h_item_id" />
        <dx:ASPxHiddenField ID="hf_tr_id" runat="server" ClientInstanceName="hf_tr_id" />
        <dx:ASPxHiddenField ID="hf_b_tr_id" runat="server" ClientInstanceName="hf_b_tr_id" />
        <dx:ASPxHiddenField ID="hf_opt" runat="server" ClientInstanceName="hf_opt" />
        <dx:ASPxHiddenField ID="hf_tr_type" runat="server" ClientInstanceName="hf_tr_type" />
        <dx:ASPxHiddenField ID="hf_end_date" runat="server" ClientInstanceName="hf_end_date" />
        <dx:ASPxHiddenField ID="hf_item_price" runat="server" ClientInstanceName="hf_item_price" />
        <dx:ASPxHiddenField ID="hf_tax_id" runat="server" ClientInstanceName="hf_tax_id" />
        <dx:BootstrapTextBox ID="tr_id" runat="server" ClientVisible="false" />
        <dx:BootstrapTextBox ID="h_comp_id" runat="server" ClientInstanceName="h_comp_id" ClientVisible="false" />
        <dx:ASPxHint ID="ASPxHint1" runat="server" />
        <dx:BootstrapFormLayout ID="ASPxFormLayout1" runat="server" DataSourceID="SqlDataSource1" OnLayoutItemDataBound="ASPxFormLayout1_LayoutItemDataBound">
            <Items>
                <dx:BootstrapLayoutGroup Name="form_title" Caption="فاتورة بيع" ColCount="4">
                    <Items>
                        <dx:BootstrapLayoutItem FieldName="doc_ref_no" Caption="رقم الفاتورة">
                            <ContentCollection><dx:ContentControl><dx:BootstrapSpinEdit ID="doc_ref_no" runat="server" /></dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                        <dx:BootstrapLayoutItem FieldName="date_" Caption="التاريخ">
                            <ContentCollection><dx:ContentControl><dx:BootstrapDateEdit ID="date_" runat="server" /></dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                        <dx:BootstrapLayoutItem FieldName="ASPxRadioButtonList_cash" Caption="نوع الفاتورة">
                            <ContentCollection><dx:ContentControl>
                                <dx:BootstrapRadioButtonList ID="ASPxRadioButtonList_cash" runat="server" DataSourceID="SqlDataSource_tran_type" TextField="name" ValueField="id" ValueType="System.Int32" RepeatDirection="Horizontal">
                                    <ClientSideEvents ValueChanged="function () { bill_cb('4'); }" />
                                </dx:BootstrapRadioButtonList>
                            </dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                        <dx:BootstrapLayoutItem FieldName="br_name" Caption="الفرع">
                            <ContentCollection><dx:ContentControl>
                                <dx:BootstrapComboBox ID="br_name" runat="server" DataSourceID="SqlDataSource_branches" TextField="name" ValueField="id" ValueType="System.Int32">
                                    <ClientSideEvents ValueChanged="function () { bill_cb('7'); }" />
                                </dx:BootstrapComboBox>
                            </dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                        <dx:BootstrapLayoutItem Name="l_cus_name" FieldName="cus_name" Caption="العميل" ColSpan="2">
                            <ContentCollection><dx:ContentControl>
                                <dx:BootstrapComboBox ID="cus_name" runat="server" ClientInstanceName="cus_name" DataSourceID="SqlDataSource_accounts" TextField="acc_name" ValueField="id"
                                    DropDownStyle="DropDown" NullText="الاسم أو الرقم أو الجوال" OnItemsRequestedByFilterCondition="ASPxComboBox_OnItemsRequestedByFilterCondition_SQL"
                                    OnItemRequestedByValue="ASPxComboBox_OnItemRequestedByValue_SQL" />
                            </dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                        <dx:BootstrapLayoutItem FieldName="due_date" Caption="تاريخ الاستحقاق">
                            <ContentCollection><dx:ContentControl><dx:BootstrapDateEdit ID="due_date" runat="server" /></dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                        <dx:BootstrapLayoutItem FieldName="curr" Caption="العملة">
                            <ContentCollection><dx:ContentControl>
                                <dx:BootstrapComboBox ID="curr" runat="server" DataSourceID="SqlDataSource_curr" TextField="name" ValueField="id" ValueType="System.Int32">
                                    <ClientSideEvents ValueChanged="function () { bill_cb('2'); }" />
                                </dx:BootstrapComboBox>
                            </dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                        <dx:BootstrapLayoutItem FieldName="fund_name" Caption="الصندوق">
                            <ContentCollection><dx:ContentControl>
                                <dx:ASPxHyperLink ID="fund_name" runat="server" ClientInstanceName="fund_name" />
                            </dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                        <dx:BootstrapLayoutItem FieldName="cc_cus_id" Caption="مركز التكلفة">
                            <ContentCollection><dx:ContentControl>
                                <dx:BootstrapComboBox ID="cc_cus_id" runat="server" DataSourceID="SqlDataSource_cc_customers" TextField="name" ValueField="id" ValueType="System.Int32" />
                            </dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                        <dx:BootstrapLayoutItem FieldName="chk_is_back" Caption="مرتجع">
                            <ContentCollection><dx:ContentControl>
                                <dx:BootstrapCheckBox ID="chk_is_back" runat="server" ClientInstanceName="chk_is_back" ValueType="System.Int32" ValueChecked="1" ValueUnchecked="0" Text="مرتجع للفاتورة المفتوحة">
                                    <ClientSideEvents CheckedChanged="function (s) { if (s.GetChecked() && hf_opt.Get('cbVal') == '2') bill_cb('6'); }" />
                                </dx:BootstrapCheckBox>
                            </dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                        <dx:BootstrapLayoutItem FieldName="remarks" Caption="ملاحظات" ColSpan="2">
                            <ContentCollection><dx:ContentControl><dx:BootstrapTextBox ID="remarks" runat="server" /></dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                    </Items>
                </dx:BootstrapLayoutGroup>
                <dx:BootstrapLayoutItem Caption="الأصناف" ShowCaption="false">
                    <ContentCollection><dx:ContentControl>
                        <dx:BootstrapGridView ID="ASPxGridView1" runat="server" ClientInstanceName="bill_grid" DataSourceID="SqlDataSource_gv" KeyFieldName="id" AutoGenerateColumns="False"
                            OnBatchUpdate="ASPxGridView1_BatchUpdate" OnRowValidating="ASPxGridView1_RowValidating" OnInitNewRow="ASPxGridView1_InitNewRow"
                            OnRowUpdating="ASPxGridView1_RowUpdating" OnRowDeleting="ASPxGridView1_RowDeleting" OnRowDeleted="ASPxGridView1_RowDeleted"
                            OnCustomColumnDisplayText="ASPxGridView1_CustomColumnDisplayText" OnDataBound="ASPxGridView1_DataBound">
                            <SettingsEditing Mode="Batch" />
                            <SettingsPager Mode="ShowAllRecords" />
                            <Settings ShowFooter="true" />
                            <ClientSideEvents BatchEditRowInserting="bill_row_added" BatchEditRowDeleting="function () { setTimeout(function () { bill_cb('10'); }); }" />
                            <Columns>
                                <dx:BootstrapGridViewCommandColumn ShowNewButtonInHeader="true" ShowDeleteButton="true" />
                                <dx:BootstrapGridViewComboBoxColumn FieldName="item_id" Caption="الصنف">
                                    <PropertiesComboBox DataSourceID="SqlDataSource_items" TextField="name" ValueField="item_id" ValueType="System.Int32" DropDownStyle="DropDown" ClientInstanceName="bill_item">
                                        <ClientSideEvents ValueChanged="bill_item_changed" LostFocus="bill_item_left" />
                                    </PropertiesComboBox>
                                </dx:BootstrapGridViewComboBoxColumn>
                                <dx:BootstrapGridViewComboBoxColumn FieldName="unit_id" Caption="الوحدة">
                                    <EditItemTemplate>
                                        <dx:BootstrapComboBox ID="unit_id" runat="server" ClientInstanceName="bill_unit" TextField="name" ValueField="name"
                                            OnItemsRequestedByFilterCondition="OnItemsRequestedByFilterConditionX" OnItemRequestedByValue="OnItemRequestedByValue">
                                            <ClientSideEvents ValueChanged="bill_unit_changed" EndCallback="bill_unit_end" GotFocus="bill_unit_focus" />
                                        </dx:BootstrapComboBox>
                                    </EditItemTemplate>
                                </dx:BootstrapGridViewComboBoxColumn>
                                <dx:BootstrapGridViewSpinEditColumn FieldName="qty" Caption="الكمية">
                                    <PropertiesSpinEdit><ClientSideEvents ValueChanged="bill_line_changed" /></PropertiesSpinEdit>
                                </dx:BootstrapGridViewSpinEditColumn>
                                <dx:BootstrapGridViewSpinEditColumn FieldName="item_price" Caption="السعر">
                                    <PropertiesSpinEdit><ClientSideEvents ValueChanged="bill_line_changed" /></PropertiesSpinEdit>
                                </dx:BootstrapGridViewSpinEditColumn>
                                <dx:BootstrapGridViewTextColumn FieldName="item_total" Caption="الإجمالي" ReadOnly="true" />
                                <dx:BootstrapGridViewComboBoxColumn FieldName="tax_id" Caption="الضريبة">
                                    <PropertiesComboBox DataSourceID="SqlDataSource_tax" TextField="name" ValueField="id" ValueType="System.Int32">
                                        <ClientSideEvents ValueChanged="bill_line_changed" />
                                    </PropertiesComboBox>
                                </dx:BootstrapGridViewComboBoxColumn>
                                <dx:BootstrapGridViewTextColumn FieldName="remark" Caption="ملاحظة">
                                    <PropertiesTextEdit><ClientSideEvents ValueChanged="bill_line_changed" /></PropertiesTextEdit>
                                </dx:BootstrapGridViewTextColumn>
                                <dx:BootstrapGridViewDateColumn FieldName="e_date" Caption="تاريخ الصلاحية" Visible="false" />
                                <dx:BootstrapGridViewDateColumn FieldName="item_date" Caption="تاريخ الصلاحية" Visible="false" />
                                <dx:BootstrapGridViewCheckColumn FieldName="selected" Caption="مرتجع" Visible="false">
                                    <PropertiesCheckEdit ValueType="System.Int32" ValueChecked="1" ValueUnchecked="0"><ClientSideEvents CheckedChanged="bill_line_changed" /></PropertiesCheckEdit>
                                </dx:BootstrapGridViewCheckColumn>
                            </Columns>
                            <TotalSummary>
                                <dx:ASPxSummaryItem FieldName="item_total" SummaryType="Sum" Tag="C1_Sum" ShowInColumn="item_total" DisplayFormat="{0:n2}" />
                                <dx:ASPxSummaryItem FieldName="t_val" SummaryType="Sum" Tag="C2_Sum" ShowInColumn="tax_id" DisplayFormat="{0:n2}" />
                            </TotalSummary>
                        </dx:BootstrapGridView>
                    </dx:ContentControl></ContentCollection>
                </dx:BootstrapLayoutItem>
                <dx:BootstrapLayoutGroup Caption="الإجماليات" ColCount="4">
                    <Items>
                        <dx:BootstrapLayoutItem FieldName="discount_type" Caption="نوع الخصم">
                            <ContentCollection><dx:ContentControl>
                                <dx:BootstrapRadioButtonList ID="discount_type" runat="server" DataSourceID="SqlDataSource_discount_type" TextField="name" ValueField="id" RepeatDirection="Horizontal">
                                    <ClientSideEvents ValueChanged="function () { bill_cb('2'); }" />
                                </dx:BootstrapRadioButtonList>
                            </dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                        <dx:BootstrapLayoutItem FieldName="discount" Caption="الخصم">
                            <ContentCollection><dx:ContentControl>
                                <dx:BootstrapSpinEdit ID="discount" runat="server"><ClientSideEvents ValueChanged="function () { bill_cb('2'); }" /></dx:BootstrapSpinEdit>
                            </dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                        <dx:BootstrapLayoutItem FieldName="cost2" Caption="مصاريف أخرى">
                            <ContentCollection><dx:ContentControl>
                                <dx:BootstrapSpinEdit ID="cost2" runat="server"><ClientSideEvents ValueChanged="function () { bill_cb('2'); }" /></dx:BootstrapSpinEdit>
                            </dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                        <dx:BootstrapLayoutItem FieldName="cost_id" Caption="حساب المصاريف">
                            <ContentCollection><dx:ContentControl>
                                <dx:BootstrapComboBox ID="cost_id" runat="server" DataSourceID="SqlDataSource_accounts" TextField="acc_name" ValueField="id" />
                            </dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                        <dx:BootstrapLayoutItem FieldName="amount" Caption="صافي الفاتورة">
                            <ContentCollection><dx:ContentControl><dx:BootstrapSpinEdit ID="amount" runat="server" /></dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                        <dx:BootstrapLayoutItem Name="cash_amount" Caption="المبلغ المستلم" ClientVisible="false">
                            <ContentCollection><dx:ContentControl>
                                <dx:BootstrapSpinEdit ID="c_amount" runat="server"><ClientSideEvents ValueChanged="function () { bill_cb('11'); }" /></dx:BootstrapSpinEdit>
                                <dx:ASPxLabel ID="label_error" runat="server" />
                            </dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                        <dx:BootstrapLayoutItem Name="paid_amount" FieldName="p_amount" Caption="المبلغ المدفوع">
                            <ContentCollection><dx:ContentControl>
                                <dx:BootstrapSpinEdit ID="p_amount" runat="server"><ClientSideEvents ValueChanged="function () { bill_cb('12'); }" /></dx:BootstrapSpinEdit>
                            </dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                    </Items>
                </dx:BootstrapLayoutGroup>
                <dx:BootstrapLayoutItem ShowCaption="false">
                    <ContentCollection><dx:ContentControl>
                        <dx:BootstrapButton ID="btn_add" runat="server" Text="حفظ" AutoPostBack="false"><ClientSideEvents Click="function () { bill_cb('1'); }" /></dx:BootstrapButton>
                        <dx:BootstrapButton ID="btn_print" runat="server" Text="حفظ وطباعة" AutoPostBack="false"><ClientSideEvents Click="function () { bill_cb('5'); }" /></dx:BootstrapButton>
                        <dx:BootstrapButton ID="btn_info" runat="server" Text="القيد" AutoPostBack="false"><ClientSideEvents Click="function () { bill_cb('20'); }" /></dx:BootstrapButton>
                        <dx:BootstrapButton ID="btn_delete" runat="server" Text="حذف" AutoPostBack="false">
                            <ClientSideEvents Click="function () { if (confirm('هل تريد حذف الفاتورة؟')) bill_cb('-1'); }" />
                        </dx:BootstrapButton>
                    </dx:ContentControl></ContentCollection>
                </dx:BootstrapLayoutItem>
            </Items>
        </dx:BootstrapFormLayout>
        <uc:footer_bill ID="footer_bill" runat="server" />
        <script>footer_bill_show([<%= GetTotalSummaryValue1() %>, <%= GetTotalSummaryValue2() %>, <%= GetTotalSummaryValue3() %>, <%= GetTotalSummaryValue4() %>, <%= GetTotalSummaryValue_total() %>]);</script>
    </dx:PanelContent></ContentCollection>
</dx:BootstrapCallbackPanel>
<uc:add_item ID="add_item" runat="server" />
<uc:add_account ID="add_account" runat="server" />
<uc:add_cash_account ID="add_cash_account" runat="server" />
<uc:add_curr_price ID="add_curr_price" runat="server" />
<uc:keyboard ID="keyboard" runat="server" />

<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT a.bill_no2 doc_ref_no, a.date_, a.due_date, a.is_back chk_is_back, a.bill_type ASPxRadioButtonList_cash, a.br_id br_name,
        COALESCE(a.cus_id::text, a.param2) cus_name, a.curr_id curr, (SELECT name FROM customers WHERE id = a.cash_id AND comp_id = a.comp_id) fund_name,
        a.remarks, a.cc_cus_id, a.d_val discount, a.discount_id discount_type, a.cost2, a.cost_id, a.paid_amount p_amount, a.amount
        FROM bills a WHERE a.id = ? AND a.comp_id = ?">
    <SelectParameters>
        <asp:SessionParameter Name="bill_tr_id" SessionField="bill_tr_id" />
        <asp:SessionParameter Name="comp_id" SessionField="comp_id" />
    </SelectParameters>
</asp:SqlDataSource>
<asp:SqlDataSource ID="SqlDataSource_gv" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT no_ id, item_id, (SELECT name FROM units WHERE id = unit_id) unit_id, qty, price * COALESCE(u_val, 1) item_price,
        qty * price * COALESCE(u_val, 1) item_total, remark, tax_id, t_val * COALESCE(tax_type_id, 1) t_val, e_date, e_date item_date, 1 selected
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
<asp:SqlDataSource ID="SqlDataSource_tran_type" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, name FROM bill_type WHERE id IN (1, 2) ORDER BY id" />
<asp:SqlDataSource ID="SqlDataSource_branches" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, name FROM branches WHERE comp_id = ? ORDER BY id">
    <SelectParameters><asp:SessionParameter Name="comp_id" SessionField="comp_id" /></SelectParameters>
</asp:SqlDataSource>
<asp:SqlDataSource ID="SqlDataSource_accounts" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, name acc_name FROM customers WHERE comp_id = ? ORDER BY acc_no">
    <SelectParameters><asp:SessionParameter Name="comp_id" SessionField="comp_id" /></SelectParameters>
</asp:SqlDataSource>
<asp:SqlDataSource ID="SqlDataSource_curr" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, name FROM currency ORDER BY id" />
<asp:SqlDataSource ID="SqlDataSource_cc_customers" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, name FROM cc_customers WHERE comp_id = ? ORDER BY acc_no">
    <SelectParameters><asp:SessionParameter Name="comp_id" SessionField="comp_id" /></SelectParameters>
</asp:SqlDataSource>
<asp:SqlDataSource ID="SqlDataSource_tax" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, name FROM tax ORDER BY id" />
<asp:SqlDataSource ID="SqlDataSource_discount_type" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, name FROM discount_type ORDER BY id" />
<script>bill_init();</script>
