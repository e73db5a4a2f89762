<%@ Control Language="C#" Inherits="userControls_transactions_doc_in" %>
<%@ Register Src="~/userControls/add_account.ascx" TagPrefix="uc" TagName="add_account" %>
<%@ Register Src="~/userControls/add_cash_account.ascx" TagPrefix="uc" TagName="add_cash_account" %>
<%@ Register Src="~/userControls/add_curr_price.ascx" TagPrefix="uc" TagName="add_curr_price" %>
<%@ Register Src="~/userControls/add_curr_price_tr.ascx" TagPrefix="uc" TagName="add_curr_price_tr" %>
<%@ Register Src="~/userControls/info/keyboard.ascx" TagPrefix="uc" TagName="keyboard" %>
<script>
    // the voucher editor's client side: panel callbacks (save 1, delete -1, date/currency 2, fund 3, receipt/payment 4,
    // save and print 5, journal 20, cash/cheque 14, an unknown account's name); the lines go to the grid as a batch
    function doc_cb(p) { doc_panel.PerformCallback(p); }

    // the grid's pending lines go to the server once at a time (the grid comes back with them stored)
    var doc_busy = null;
    function doc_update() {
        var done = function (r) { doc_busy = null; return r; };
        return doc_busy || (doc_busy = doc_grid.UpdateEdit().then(done, done));
    }

    // the lines still on the client go first (a line the server refuses stops the callback)
    function doc_send(p) {
        if (!doc_grid.batchEditApi.HasChanges()) return doc_cb(p);
        doc_update().then(function (r) { if (r && !/dx-error/.test(r.html)) doc_cb(p); });
    }

    // a line with an account and an amount is stored in the voucher's working copy
    function doc_line_changed(s) {
        var vi = Number(s.GetMainElement().closest('tr').dataset.vi), api = doc_grid.batchEditApi;
        if (api.GetCellValue(vi, 'cus_name') && api.GetCellValue(vi, 'amount')) doc_update();
    }

    function doc_grid_end(s) {
        var b = curr.GetMainElement().querySelector('[data-btn="0"]');
        if (b) b.style.display = s.cp_show_curr_price ? '' : 'none';
        if (s.cpAddAccount) doc_cb(s.cpCusName);
        else if (s.cp_add_curr) add_curr_price_show(s.cp_add_curr, s.cp_add_curr_date, function () { doc_grid.Refresh(); });
    }

    function doc_end(s) {
        if (s.cp_redirect2) location.href = s.cp_redirect_url2;
        if (s.cp_redirect) window.open(s.cp_redirect_url, '_blank');
        if (s.cp_add_account !== undefined) add_account_show(s.cp_add_account, function () { doc_cb('3'); });
        if (s.cp_add_curr) add_curr_price_show(s.cp_add_curr, s.cp_add_curr_date, function () { doc_cb('1'); });
        if (s.cp_info) keyboard_bill_info('-3');
    }

    // the fund shown goes to the server in hf cbVal; its link opens the cash and bank accounts, a chosen one is sent (callback 3)
    function doc_init() {
        hf.Set('cbVal', fund_name.GetText());
        fund_name.GetMainElement().onclick = function (e) {
            e.preventDefault();
            add_cash_account_show(h_comp_id.GetValue(), function (name) { fund_name.SetText(name); hf.Set('cbVal', name); doc_cb('3'); });
        };
    }
</script>
<dx:BootstrapCallbackPanel ID="ASPxCallbackPanel1" runat="server" ClientInstanceName="doc_panel" OnCallback="ASPxCallbackPanel1_Callback">
    <ClientSideEvents EndCallback="doc_end" />
    <ContentCollection><dx:PanelContent>
        <dx:ASPxHiddenField ID="hf" runat="server" ClientInstanceName="hf" />
        <dx:ASPxHiddenField ID="hf_opt" runat="server" ClientInstanceName="hf_opt" />
        <dx:ASPxHiddenField ID="hf_bill_id_" runat="server" ClientInstanceName="hf_bill_id_" />
        <dx:BootstrapTextBox ID="tr_id" runat="server" ClientVisible="false" />
        <dx:BootstrapTextBox ID="h_comp_id" runat="server" ClientInstanceName="h_comp_id" ClientVisible="false" />
        <dx:BootstrapFormLayout ID="ASPxFormLayout1" runat="server" DataSourceID="SqlDataSource1">
            <Items>
                <dx:BootstrapLayoutGroup Name="form_title" Caption="سند قبض" ColCount="4">
                    <Items>
                        <dx:BootstrapLayoutItem FieldName="doc_ref_no" Caption="رقم السند">
                            <ContentCollection><dx:ContentControl><dx:BootstrapSpinEdit ID="doc_ref_no" runat="server" /></dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                        <dx:BootstrapLayoutItem FieldName="date_" Caption="التاريخ">
                            <ContentCollection><dx:ContentControl>
                                <dx:BootstrapDateEdit ID="date_" runat="server"><ClientSideEvents ValueChanged="function () { doc_cb('2'); }" /></dx:BootstrapDateEdit>
                            </dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                        <dx:BootstrapLayoutItem FieldName="ASPxRadioButtonList2" Caption="نوع السند">
                            <ContentCollection><dx:ContentControl>
                                <dx:BootstrapRadioButtonList ID="ASPxRadioButtonList2" runat="server" DataSourceID="SqlDataSource_tr_type" TextField="name" ValueField="id" ValueType="System.Int32" RepeatDirection="Horizontal">
                                    <ClientSideEvents ValueChanged="function () { doc_cb('4'); }" />
                                </dx:BootstrapRadioButtonList>
                            </dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                        <dx:BootstrapLayoutItem FieldName="ASPxRadioButtonList3" Caption="طريقة الدفع">
                            <ContentCollection><dx:ContentControl>
                                <dx:BootstrapRadioButtonList ID="ASPxRadioButtonList3" runat="server" ValueType="System.Int32" RepeatDirection="Horizontal">
                                    <Items>
                                        <dx:ListEditItem Text="نقدي" Value="0" />
                                        <dx:ListEditItem Text="شيك / بنك" Value="1" />
                                    </Items>
                                    <ClientSideEvents ValueChanged="function () { doc_cb('14'); }" />
                                </dx:BootstrapRadioButtonList>
                            </dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                        <dx:BootstrapLayoutItem Name="fund_name_" Caption="ح/ الصندوق:-">
                            <ContentCollection><dx:ContentControl>
                                <dx:ASPxHyperLink ID="fund_name" runat="server" ClientInstanceName="fund_name" Text='<%# get_fund_name() %>' OnInit="fund_name_Init" />
                            </dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                        <dx:BootstrapLayoutItem FieldName="curr" Caption="العملة">
                            <ContentCollection><dx:ContentControl>
                                <dx:BootstrapComboBox ID="curr" runat="server" ClientInstanceName="curr" DataSourceID="SqlDataSource_curr" TextField="name" ValueField="id" ValueType="System.Int32">
                                    <Buttons><dx:EditButton Text="أسعار الصرف" /></Buttons>
                                    <ClientSideEvents ValueChanged="function () { doc_cb('2'); }" ButtonClick="function () { add_curr_price_tr_show(-3); }" />
                                </dx:BootstrapComboBox>
                            </dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                        <dx:BootstrapLayoutItem FieldName="cc_cus_id" Caption="مركز التكلفة">
                            <ContentCollection><dx:ContentControl>
                                <dx:BootstrapComboBox ID="cc_cus_id" runat="server" DataSourceID="SqlDataSource_cc_cus" TextField="name" ValueField="id" ValueType="System.Int32" />
                            </dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                        <dx:BootstrapLayoutItem FieldName="amount" Caption="المبلغ">
                            <ContentCollection><dx:ContentControl>
                                <dx:BootstrapSpinEdit ID="amount" runat="server" OnValidation="amount_Validation" />
                            </dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                        <dx:BootstrapLayoutItem FieldName="remarks" Caption="البيان" ColSpan="4">
                            <ContentCollection><dx:ContentControl><dx:BootstrapTextBox ID="remarks" runat="server" /></dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                    </Items>
                </dx:BootstrapLayoutGroup>
                <dx:BootstrapLayoutGroup Name="form_accounts" Caption="من حسابات:">
                    <Items>
                        <dx:BootstrapLayoutItem ShowCaption="false">
                            <ContentCollection><dx:ContentControl>
                                <dx:BootstrapGridView ID="ASPxGridView1" runat="server" ClientInstanceName="doc_grid" DataSourceID="SqlDataSource_gv" KeyFieldName="id" AutoGenerateColumns="False"
                                    OnBatchUpdate="ASPxGridView1_BatchUpdate" OnRowValidating="ASPxGridView1_RowValidating" OnInitNewRow="ASPxGridView1_InitNewRow"
                                    OnCustomColumnDisplayText="ASPxGridView1_CustomColumnDisplayText">
                                    <SettingsEditing Mode="Batch" />
                                    <SettingsPager Mode="ShowAllRecords" />
                                    <Settings ShowFooter="true" />
                                    <ClientSideEvents EndCallback="doc_grid_end" BatchEditRowDeleting="function () { setTimeout(doc_update); }" />
                                    <Columns>
                                        <dx:BootstrapGridViewCommandColumn ShowNewButtonInHeader="true" ShowDeleteButton="true" />
                                        <dx:BootstrapGridViewComboBoxColumn FieldName="cus_name" Caption="الحساب">
                                            <PropertiesComboBox DataSourceID="SqlDataSource_accounts" TextField="name" ValueField="id" DropDownStyle="DropDown">
                                                <ClientSideEvents ValueChanged="doc_line_changed" />
                                            </PropertiesComboBox>
                                        </dx:BootstrapGridViewComboBoxColumn>
                                        <dx:BootstrapGridViewSpinEditColumn FieldName="amount" Caption="المبلغ">
                                            <PropertiesSpinEdit><ClientSideEvents ValueChanged="doc_line_changed" /></PropertiesSpinEdit>
                                        </dx:BootstrapGridViewSpinEditColumn>
                                        <dx:BootstrapGridViewComboBoxColumn FieldName="curr_name" Caption="العملة">
                                            <PropertiesComboBox DataSourceID="SqlDataSource_curr" TextField="name" ValueField="id" ValueType="System.Int32">
                                                <ClientSideEvents ValueChanged="doc_line_changed" />
                                            </PropertiesComboBox>
                                        </dx:BootstrapGridViewComboBoxColumn>
                                        <dx:BootstrapGridViewTextColumn FieldName="remarks" Caption="البيان">
                                            <PropertiesTextEdit><ClientSideEvents ValueChanged="doc_line_changed" /></PropertiesTextEdit>
                                        </dx:BootstrapGridViewTextColumn>
                                        <dx:BootstrapGridViewComboBoxColumn FieldName="cc_cus_id" Caption="مركز التكلفة" Visible="false">
                                            <PropertiesComboBox DataSourceID="SqlDataSource_cc_cus" TextField="name" ValueField="id" ValueType="System.Int32">
                                                <ClientSideEvents ValueChanged="doc_line_changed" />
                                            </PropertiesComboBox>
                                        </dx:BootstrapGridViewComboBoxColumn>
                                        <dx:BootstrapGridViewTextColumn FieldName="cheque_no" Caption="رقم الشيك" Visible="false">
                                            <PropertiesTextEdit><ClientSideEvents ValueChanged="doc_line_changed" /></PropertiesTextEdit>
                                        </dx:BootstrapGridViewTextColumn>
                                        <dx:BootstrapGridViewDateColumn FieldName="cheque_date" Caption="تاريخ الشيك" Visible="false">
                                            <PropertiesDateEdit><ClientSideEvents ValueChanged="doc_line_changed" /></PropertiesDateEdit>
                                        </dx:BootstrapGridViewDateColumn>
                                    </Columns>
                                    <TotalSummary>
                                        <dx:ASPxSummaryItem FieldName="amount" SummaryType="Sum" Tag="C2_Sum" ShowInColumn="amount" DisplayFormat="{0:n2}" />
                                    </TotalSummary>
                                </dx:BootstrapGridView>
                            </dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                    </Items>
                </dx:BootstrapLayoutGroup>
                <dx:BootstrapLayoutItem ShowCaption="false">
                    <ContentCollection><dx:ContentControl>
                        <dx:BootstrapButton ID="btn_add" runat="server" Text="حفظ" AutoPostBack="false"><ClientSideEvents Click="function () { doc_send('1'); }" /></dx:BootstrapButton>
                        <dx:BootstrapButton ID="btn_print" runat="server" Text="حفظ وطباعة" AutoPostBack="false"><ClientSideEvents Click="function () { doc_send('5'); }" /></dx:BootstrapButton>
                        <dx:BootstrapButton ID="btn_info" runat="server" Text="القيد" AutoPostBack="false"><ClientSideEvents Click="function () { doc_send('20'); }" /></dx:BootstrapButton>
                        <dx:BootstrapButton ID="btn_delete" runat="server" Text="حذف" AutoPostBack="false">
                            <ClientSideEvents Click="function () { if (confirm('هل تريد حذف السند؟')) doc_cb('-1'); }" />
                        </dx:BootstrapButton>
                    </dx:ContentControl></ContentCollection>
                </dx:BootstrapLayoutItem>
            </Items>
        </dx:BootstrapFormLayout>
        <script>doc_init();</script>
    </dx:PanelContent></ContentCollection>
</dx:BootstrapCallbackPanel>
<uc:add_account ID="add_account" runat="server" />
<uc:add_cash_account ID="add_cash_account" runat="server" />
<uc:add_curr_price ID="add_curr_price" runat="server" />
<uc:add_curr_price_tr ID="add_curr_price_tr" runat="server" />
<uc:keyboard ID="keyboard" runat="server" />

<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT p_ref_no doc_ref_no, p_date date_, COALESCE(p_curr_id, 0) curr, p_remarks remarks, tr_type ASPxRadioButtonList2,
        COALESCE(pay_id, 0) ASPxRadioButtonList3, p_cc_cus_id cc_cus_id, p_amount amount
        FROM transactions_v WHERE p_id = ? AND comp_id = ? AND bill_id = -3 AND cus_id = cash_id ORDER BY id LIMIT 1">
    <SelectParameters>
        <asp:SessionParameter Name="doc_tr_id" SessionField="doc_tr_id" />
        <asp:SessionParameter Name="comp_id" SessionField="comp_id" />
    </SelectParameters>
</asp:SqlDataSource>
<asp:SqlDataSource ID="SqlDataSource_gv" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT no_ id, cus_id::text cus_name, out amount, curr_id curr_name, remarks, cc_cus_id, cheque_no, cheque_date
        FROM tr_p_temps WHERE session_id = ? AND user_id = ? AND bill_id = -3 AND cus_id IS DISTINCT FROM cash_id ORDER BY no_">
    <SelectParameters>
        <asp:SessionParameter Name="session_id" SessionField="session_id" />
        <asp:SessionParameter Name="user_id" SessionField="user_id" />
    </SelectParameters>
</asp:SqlDataSource>
<asp:SqlDataSource ID="SqlDataSource_accounts" runat="server" CancelSelectOnNullParameter="false" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id::text id, name FROM customers WHERE comp_id = ? AND name != COALESCE(?, '') ORDER BY acc_no">
    <SelectParameters>
        <asp:SessionParameter Name="comp_id" SessionField="comp_id" />
        <asp:Parameter Name="fund_name" />
    </SelectParameters>
</asp:SqlDataSource>
<asp:SqlDataSource ID="SqlDataSource_tr_type" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, name FROM tran_type WHERE id IN (5, 6) ORDER BY id" />
<asp:SqlDataSource ID="SqlDataSource_curr" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, name FROM currency ORDER BY id" />
<asp:SqlDataSource ID="SqlDataSource_cc_cus" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, name FROM cc_customers WHERE comp_id = ? ORDER BY acc_no">
    <SelectParameters><asp:SessionParameter Name="comp_id" SessionField="comp_id" /></SelectParameters>
</asp:SqlDataSource>
