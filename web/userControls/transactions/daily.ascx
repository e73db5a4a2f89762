<%@ Control Language="C#" Inherits="userControls_transactions_daily" %>
<%@ Register Src="~/userControls/add_account.ascx" TagPrefix="uc" TagName="add_account" %>
<%@ Register Src="~/userControls/add_curr_price.ascx" TagPrefix="uc" TagName="add_curr_price" %>
<%@ Register Src="~/userControls/add_curr_price_tr.ascx" TagPrefix="uc" TagName="add_curr_price_tr" %>
<script>
    // the journal editor's client side: panel callbacks (save 1, delete -1, date/currency 2, save and print 5, an unknown
    // account's name); the lines go to the grid as a batch
    function daily_cb(p) { daily_panel.PerformCallback(p); }

    // the grid's pending lines go to the server once at a time (the grid comes back with them stored)
    var daily_busy = null;
    function daily_update() {
        var done = function (r) { daily_busy = null; return r; };
        return daily_busy || (daily_busy = daily_grid.UpdateEdit().then(done, done));
    }

    // the lines still on the client go first (a line the server refuses stops the callback)
    function daily_send(p) {
        if (!daily_grid.batchEditApi.HasChanges()) return daily_cb(p);
        daily_update().then(function (r) { if (r && !/dx-error/.test(r.html)) daily_cb(p); });
    }

    // a line with an account and a debit or a credit is stored in the entry's working copy
    function daily_line_changed(s) {
        var vi = Number(s.GetMainElement().closest('tr').dataset.vi), api = daily_grid.batchEditApi;
        if (api.GetCellValue(vi, 'cus_name') && (Number(api.GetCellValue(vi, 'cr_amount')) || Number(api.GetCellValue(vi, 'db_amount')))) daily_update();
    }

    function daily_grid_end(s) {
        var b = curr.GetMainElement().querySelector('[data-btn="0"]');
        if (b) b.style.display = s.cp_show_curr_price ? '' : 'none';
        if (s.cpAddAccount) daily_cb(s.cpCusName);
        else if (s.cp_add_curr) add_curr_price_show(s.cp_add_curr, s.cp_add_curr_date, function () { daily_grid.Refresh(); });
    }

    function daily_end(s) {
        if (s.cp_redirect) window.open(s.cp_redirect_url, '_blank');
        if (s.cp_add_account !== undefined) add_account_show(s.cp_add_account, function () { daily_cb('-300'); });
        if (s.cp_add_curr) add_curr_price_show(s.cp_add_curr, s.cp_add_curr_date, function () { daily_cb('1'); });
    }
</script>
<dx:BootstrapCallbackPanel ID="ASPxCallbackPanel1" runat="server" ClientInstanceName="daily_panel" OnCallback="ASPxCallbackPanel1_Callback">
    <ClientSideEvents EndCallback="daily_end" />
    <ContentCollection><dx:PanelContent>
        <dx:ASPxHiddenField ID="hf" runat="server" ClientInstanceName="hf" />
        <dx:ASPxHiddenField ID="hf_opt" runat="server" ClientInstanceName="hf_opt" />
        <dx:ASPxHiddenField ID="hf_bill_id_" runat="server" ClientInstanceName="hf_bill_id_" />
        <dx:BootstrapTextBox ID="tr_id" runat="server" ClientVisible="false" />
        <dx:BootstrapTextBox ID="h_comp_id" runat="server" ClientInstanceName="h_comp_id" ClientVisible="false" />
        <dx:BootstrapFormLayout ID="ASPxFormLayout1" runat="server" DataSourceID="SqlDataSource1">
            <Items>
                <dx:BootstrapLayoutGroup Caption="قيد يومي" ColCount="3">
                    <Items>
                        <dx:BootstrapLayoutItem FieldName="doc_ref_no" Caption="رقم القيد">
                            <ContentCollection><dx:ContentControl><dx:BootstrapSpinEdit ID="doc_ref_no" runat="server" /></dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                        <dx:BootstrapLayoutItem FieldName="date_" Caption="التاريخ">
                            <ContentCollection><dx:ContentControl>
                                <dx:BootstrapDateEdit ID="date_" runat="server"><ClientSideEvents ValueChanged="function () { daily_cb('2'); }" /></dx:BootstrapDateEdit>
                            </dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                        <dx:BootstrapLayoutItem FieldName="curr" Caption="العملة">
                            <ContentCollection><dx:ContentControl>
                                <dx:BootstrapComboBox ID="curr" runat="server" ClientInstanceName="curr" DataSourceID="SqlDataSource_curr" TextField="name" ValueField="id" ValueType="System.Int32">
                                    <Buttons><dx:EditButton Text="أسعار الصرف" /></Buttons>
                                    <ClientSideEvents ValueChanged="function () { daily_cb('2'); }" ButtonClick="function () { add_curr_price_tr_show(-2, function () { daily_grid.Refresh(); }); }" />
                                </dx:BootstrapComboBox>
                            </dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                        <dx:BootstrapLayoutItem FieldName="remarks" Caption="البيان" ColSpan="3">
                            <ContentCollection><dx:ContentControl><dx:BootstrapTextBox ID="remarks" runat="server" /></dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                    </Items>
                </dx:BootstrapLayoutGroup>
                <dx:BootstrapLayoutItem Caption="الحسابات" ShowCaption="false">
                    <ContentCollection><dx:ContentControl>
                        <dx:BootstrapGridView ID="ASPxGridView1" runat="server" ClientInstanceName="daily_grid" DataSourceID="SqlDataSource_gv" KeyFieldName="id" AutoGenerateColumns="False"
                            OnBatchUpdate="ASPxGridView1_BatchUpdate" OnRowValidating="ASPxGridView1_RowValidating" OnInitNewRow="ASPxGridView1_InitNewRow"
                            OnCustomColumnDisplayText="ASPxGridView1_CustomColumnDisplayText" OnCustomSummaryCalculate="ASPxGridView1_CustomSummaryCalculate"
                            OnSummaryDisplayText="ASPxGridView1_SummaryDisplayText">
                            <SettingsEditing Mode="Batch" />
                            <SettingsPager Mode="ShowAllRecords" />
                            <Settings ShowFooter="true" />
                            <ClientSideEvents EndCallback="daily_grid_end" BatchEditRowDeleting="function () { setTimeout(daily_update); }" />
                            <Columns>
                                <dx:BootstrapGridViewCommandColumn ShowNewButtonInHeader="true" ShowDeleteButton="true" />
                                <dx:BootstrapGridViewComboBoxColumn FieldName="cus_name" Caption="الحساب">
                                    <PropertiesComboBox DataSourceID="SqlDataSource_accounts" TextField="name" ValueField="id" DropDownStyle="DropDown">
                                        <ClientSideEvents ValueChanged="daily_line_changed" />
                                    </PropertiesComboBox>
                                </dx:BootstrapGridViewComboBoxColumn>
                                <dx:BootstrapGridViewSpinEditColumn FieldName="cr_amount" Caption="مدين">
                                    <PropertiesSpinEdit><ClientSideEvents ValueChanged="daily_line_changed" /></PropertiesSpinEdit>
                                </dx:BootstrapGridViewSpinEditColumn>
                                <dx:BootstrapGridViewSpinEditColumn FieldName="db_amount" Caption="دائن">
                                    <PropertiesSpinEdit><ClientSideEvents ValueChanged="daily_line_changed" /></PropertiesSpinEdit>
                                </dx:BootstrapGridViewSpinEditColumn>
                                <dx:BootstrapGridViewComboBoxColumn FieldName="curr_name" Caption="العملة">
                                    <PropertiesComboBox DataSourceID="SqlDataSource_curr" TextField="name" ValueField="id" ValueType="System.Int32">
                                        <ClientSideEvents ValueChanged="daily_line_changed" />
                                    </PropertiesComboBox>
                                </dx:BootstrapGridViewComboBoxColumn>
                                <dx:BootstrapGridViewTextColumn FieldName="remarks" Caption="البيان">
                                    <PropertiesTextEdit><ClientSideEvents ValueChanged="daily_line_changed" /></PropertiesTextEdit>
                                </dx:BootstrapGridViewTextColumn>
                                <dx:BootstrapGridViewComboBoxColumn FieldName="cc_cus_id" Caption="مركز التكلفة" Visible="false">
                                    <PropertiesComboBox DataSourceID="SqlDataSource_cc_cus" TextField="name" ValueField="id" ValueType="System.Int32">
                                        <ClientSideEvents ValueChanged="daily_line_changed" />
                                    </PropertiesComboBox>
                                </dx:BootstrapGridViewComboBoxColumn>
                            </Columns>
                            <TotalSummary>
                                <dx:ASPxSummaryItem FieldName="cr_curr_price" SummaryType="Custom" Tag="C1_Sum" ShowInColumn="cr_amount" />
                                <dx:ASPxSummaryItem FieldName="db_curr_price" SummaryType="Custom" Tag="C2_Sum" ShowInColumn="db_amount" />
                            </TotalSummary>
                        </dx:BootstrapGridView>
                    </dx:ContentControl></ContentCollection>
                </dx:BootstrapLayoutItem>
                <dx:BootstrapLayoutItem ShowCaption="false">
                    <ContentCollection><dx:ContentControl>
                        <dx:ASPxLabel ID="label_error" runat="server" CssClass="dx-error" />
                        <dx:BootstrapButton ID="btn_add" runat="server" Text="حفظ" AutoPostBack="false"><ClientSideEvents Click="function () { daily_send('1'); }" /></dx:BootstrapButton>
                        <dx:BootstrapButton ID="btn_print" runat="server" Text="حفظ وطباعة" AutoPostBack="false"><ClientSideEvents Click="function () { daily_send('5'); }" /></dx:BootstrapButton>
                        <dx:BootstrapButton ID="btn_delete" runat="server" Text="حذف" AutoPostBack="false">
                            <ClientSideEvents Click="function () { if (confirm('هل تريد حذف القيد؟')) daily_cb('-1'); }" />
                        </dx:BootstrapButton>
                    </dx:ContentControl></ContentCollection>
                </dx:BootstrapLayoutItem>
            </Items>
        </dx:BootstrapFormLayout>
    </dx:PanelContent></ContentCollection>
</dx:BootstrapCallbackPanel>
<uc:add_account ID="add_account" runat="server" />
<uc:add_curr_price ID="add_curr_price" runat="server" />
<uc:add_curr_price_tr ID="add_curr_price_tr" runat="server" />

<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT p_ref_no doc_ref_no, p_date date_, COALESCE(p_curr_id, 0) curr, p_remarks remarks
        FROM transactions_v WHERE comp_id = ? AND p_id = ? AND bill_id = -2 ORDER BY id LIMIT 1">
    <SelectParameters>
        <asp:Parameter Name="comp_id" />
        <asp:Parameter Name="tr_id" />
    </SelectParameters>
</asp:SqlDataSource>
<%-- cr debit, db credit ("in" 1 / -1, as the journal's print reads them); *_curr_price in local currency at the line's rate --%>
<asp:SqlDataSource ID="SqlDataSource_gv" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT no_ id, cus_id::text cus_name, curr_id curr_name, CASE WHEN in_ = 1 THEN out ELSE 0 END cr_amount, CASE WHEN in_ = -1 THEN out ELSE 0 END db_amount,
        CASE WHEN in_ = 1 THEN out ELSE 0 END * COALESCE(NULLIF(curr_price, 0), 1) cr_curr_price, CASE WHEN in_ = -1 THEN out ELSE 0 END * COALESCE(NULLIF(curr_price, 0), 1) db_curr_price,
        remarks, cc_cus_id FROM tr_p_temps WHERE session_id = ? AND user_id = ? AND bill_id = -2 ORDER BY no_">
    <SelectParameters>
        <asp:SessionParameter Name="session_id" SessionField="session_id" />
        <asp:SessionParameter Name="user_id" SessionField="user_id" />
    </SelectParameters>
</asp:SqlDataSource>
<asp:SqlDataSource ID="SqlDataSource_accounts" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id::text id, name FROM customers WHERE comp_id = ? ORDER BY acc_no">
    <SelectParameters><asp:SessionParameter Name="comp_id" SessionField="comp_id" /></SelectParameters>
</asp:SqlDataSource>
<asp:SqlDataSource ID="SqlDataSource_curr" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, name FROM currency ORDER BY id" />
<asp:SqlDataSource ID="SqlDataSource_cc_cus" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, name FROM cc_customers WHERE comp_id = ? ORDER BY acc_no">
    <SelectParameters><asp:SessionParameter Name="comp_id" SessionField="comp_id" /></SelectParameters>
</asp:SqlDataSource>
