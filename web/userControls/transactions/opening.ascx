<%@ Control Language="C#" Inherits="userControls_transactions_opening" %>
<%@ Register Src="~/userControls/add_account.ascx" TagPrefix="uc" TagName="add_account" %>
<%@ Register Src="~/userControls/add_curr_price.ascx" TagPrefix="uc" TagName="add_curr_price" %>
<script>
    // the opening balances editor's client side: panel callbacks ("in" 1 debit / -1 credit adds an entry, -100 saves the
    // loaded one, -400 deletes it); the grid lists the chosen account's entries (custom callback with its id)
    function opening_cb(p) { opening_panel.PerformCallback(p); }

    function opening_end(s) {
        if (s.cp_add_account !== undefined) add_account_show(s.cp_add_account, function () { opening_cb('-300'); });
        if (s.cp_add_curr) add_curr_price_show(s.cp_add_curr, s.cp_add_curr_date, function () { opening_cb('-300'); });
    }

    // the counter account (the fund) link opens the list of opening accounts; the shown or chosen one goes to hf cbVal
    function opening_init() {
        hf.Set('cbVal', fund_name.GetText());
        fund_name.GetMainElement().onclick = function (e) { e.preventDefault(); opening_funds.Show(); };
    }
    function opening_fund_picked(s) {
        fund_name.SetText(s.GetValue());
        hf.Set('cbVal', s.GetValue());
        opening_funds.Hide();
    }
</script>
<dx:BootstrapCallbackPanel ID="ASPxCallbackPanel1" runat="server" ClientInstanceName="opening_panel" OnCallback="ASPxCallbackPanel1_Callback">
    <ClientSideEvents EndCallback="opening_end" />
    <ContentCollection><dx:PanelContent>
        <dx:ASPxHiddenField ID="hf" runat="server" ClientInstanceName="hf" />
        <dx:BootstrapTextBox ID="tr_id" runat="server" ClientVisible="false" />
        <dx:BootstrapFormLayout ID="ASPxFormLayout1" runat="server">
            <Items>
                <dx:BootstrapLayoutGroup Caption="رصيد إفتتاحي" ColCount="3">
                    <Items>
                        <dx:BootstrapLayoutItem Caption="الحساب" ColSpan="2">
                            <ContentCollection><dx:ContentControl>
                                <dx:BootstrapComboBox ID="acc_name" runat="server" ClientInstanceName="acc_name" TextField="acc_name" ValueField="id" DropDownStyle="DropDown"
                                    NullText="الاسم أو الرقم أو الجوال" OnItemsRequestedByFilterCondition="ASPxComboBox_OnItemsRequestedByFilterCondition_SQL">
                                    <ClientSideEvents ValueChanged="function (s) { if (/^-?\d+$/.test(String(s.GetValue()))) opening_grid.PerformCallback(s.GetValue()); }" />
                                </dx:BootstrapComboBox>
                            </dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                        <dx:BootstrapLayoutItem Caption="التاريخ">
                            <ContentCollection><dx:ContentControl><dx:BootstrapDateEdit ID="date_" runat="server" /></dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                        <dx:BootstrapLayoutItem Caption="المبلغ">
                            <ContentCollection><dx:ContentControl><dx:BootstrapSpinEdit ID="amount" runat="server" /></dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                        <dx:BootstrapLayoutItem Caption="العملة">
                            <ContentCollection><dx:ContentControl>
                                <dx:BootstrapComboBox ID="curr" runat="server" DataSourceID="SqlDataSource_curr" TextField="name" ValueField="id" ValueType="System.Int32" />
                            </dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                        <dx:BootstrapLayoutItem Caption="الحساب المقابل">
                            <ContentCollection><dx:ContentControl><dx:ASPxHyperLink ID="fund_name" runat="server" ClientInstanceName="fund_name" /></dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                        <dx:BootstrapLayoutItem Caption="مركز التكلفة">
                            <ContentCollection><dx:ContentControl>
                                <dx:BootstrapComboBox ID="cc_cus_id" runat="server" DataSourceID="SqlDataSource_cc_cus" TextField="name" ValueField="id" ValueType="System.Int32" />
                            </dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                        <dx:BootstrapLayoutItem Caption="البيان" ColSpan="2">
                            <ContentCollection><dx:ContentControl><dx:BootstrapTextBox ID="remarks" runat="server" /></dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                    </Items>
                </dx:BootstrapLayoutGroup>
                <dx:BootstrapLayoutItem Name="l_add" ShowCaption="false">
                    <ContentCollection><dx:ContentControl>
                        <dx:BootstrapButton ID="btn_debit" runat="server" Text="مدين" AutoPostBack="false"><ClientSideEvents Click="function () { opening_cb('1'); }" /></dx:BootstrapButton>
                        <dx:BootstrapButton ID="btn_credit" runat="server" Text="دائن" AutoPostBack="false"><ClientSideEvents Click="function () { opening_cb('-1'); }" /></dx:BootstrapButton>
                    </dx:ContentControl></ContentCollection>
                </dx:BootstrapLayoutItem>
                <dx:BootstrapLayoutItem Name="l_save" ShowCaption="false" ClientVisible="false">
                    <ContentCollection><dx:ContentControl>
                        <dx:BootstrapRadioButtonList ID="l_cr_db" runat="server" RepeatDirection="Horizontal">
                            <Items>
                                <dx:ListEditItem Text="مدين" Value="1" />
                                <dx:ListEditItem Text="دائن" Value="-1" />
                            </Items>
                        </dx:BootstrapRadioButtonList>
                        <dx:BootstrapButton ID="btn_save" runat="server" Text="حفظ" AutoPostBack="false"><ClientSideEvents Click="function () { opening_cb('-100'); }" /></dx:BootstrapButton>
                        <dx:BootstrapButton ID="btn_delete" runat="server" Text="حذف" AutoPostBack="false">
                            <ClientSideEvents Click="function () { if (confirm('هل تريد حذف الرصيد؟')) opening_cb('-400'); }" />
                        </dx:BootstrapButton>
                    </dx:ContentControl></ContentCollection>
                </dx:BootstrapLayoutItem>
                <dx:BootstrapLayoutItem ShowCaption="false">
                    <ContentCollection><dx:ContentControl>
                        <dx:BootstrapGridView ID="ASPxGridView1" runat="server" ClientInstanceName="opening_grid" DataSourceID="SqlDataSource_gv" KeyFieldName="id" AutoGenerateColumns="False"
                            OnCustomCallback="ASPxGridView1_CustomCallback" OnRowDeleting="ASPxGridView1_RowDeleting" OnCustomColumnDisplayText="ASPxGridView1_CustomColumnDisplayText">
                            <SettingsPager Mode="ShowAllRecords" />
                            <Columns>
                                <dx:BootstrapGridViewCommandColumn ShowDeleteButton="true" />
                                <dx:BootstrapGridViewDateColumn FieldName="date_" Caption="التاريخ">
                                    <PropertiesDateEdit DisplayFormatString="yyyy-MM-dd" />
                                </dx:BootstrapGridViewDateColumn>
                                <dx:BootstrapGridViewTextColumn FieldName="cr_amount" Caption="مدين" />
                                <dx:BootstrapGridViewTextColumn FieldName="db_amount" Caption="دائن" />
                                <dx:BootstrapGridViewTextColumn FieldName="curr_name" Caption="العملة" />
                                <dx:BootstrapGridViewTextColumn FieldName="fund_name" Caption="الحساب المقابل" />
                                <dx:BootstrapGridViewTextColumn FieldName="cc_name" Name="cc_cus_id" Caption="مركز التكلفة" Visible="false" />
                                <dx:BootstrapGridViewTextColumn FieldName="remarks" Caption="البيان" />
                            </Columns>
                        </dx:BootstrapGridView>
                    </dx:ContentControl></ContentCollection>
                </dx:BootstrapLayoutItem>
            </Items>
        </dx:BootstrapFormLayout>
        <script>opening_init();</script>
    </dx:PanelContent></ContentCollection>
</dx:BootstrapCallbackPanel>
<dx:BootstrapPopupControl ID="ASPxPopupControl1" runat="server" ClientInstanceName="opening_funds" HeaderText="الحساب المقابل" Modal="true">
    <ContentCollection><dx:PopupControlContentControl>
        <dx:BootstrapRadioButtonList ID="ASPxRadioButtonList1" runat="server" DataSourceID="SqlDataSource_funds" TextField="name" ValueField="name">
            <ClientSideEvents ValueChanged="opening_fund_picked" />
        </dx:BootstrapRadioButtonList>
        <label>حساب جديد</label>
        <dx:BootstrapButtonEdit ID="account_money" runat="server" OnButtonClick="account_money_ButtonClick">
            <Buttons><dx:EditButton Text="إضافة" /></Buttons>
            <ValidationSettings RequiredField-IsRequired="true" RequiredField-ErrorText="أدخل اسم الحساب" />
        </dx:BootstrapButtonEdit>
    </dx:PopupControlContentControl></ContentCollection>
</dx:BootstrapPopupControl>
<uc:add_account ID="add_account" runat="server" />
<uc:add_curr_price ID="add_curr_price" runat="server" />

<%-- the account's opening entries: cr its debit (the account in cus_id), db its credit (in t_cus_id), as the list and the edit read them --%>
<asp:SqlDataSource ID="SqlDataSource_gv" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT a.id, b.id b_id, b.name cus_name, a.date_, CASE WHEN a.cus_id = b.id THEN a.out ELSE 0 END cr_amount, CASE WHEN a.t_cus_id = b.id THEN a.out ELSE 0 END db_amount,
        a.remarks, c.name curr_name, (SELECT name FROM customers WHERE id = a.fund_id AND comp_id = a.comp_id) fund_name,
        (SELECT aa.name FROM cc_customers aa WHERE aa.id = a.cc_cus_id) cc_name
        FROM transactions a, customers b, currency c
        WHERE (a.cus_id = b.id OR a.t_cus_id = b.id) AND b.id != a.fund_id AND b.comp_id = a.comp_id AND a.bill_id = -1 AND a.curr_id = c.id
        AND a.comp_id = ? AND b.id = ? ORDER BY a.date_, a.id">
    <SelectParameters>
        <asp:Parameter Name="comp_id" />
        <asp:Parameter Name="b_id" />
    </SelectParameters>
</asp:SqlDataSource>
<asp:SqlDataSource ID="SqlDataSource_funds" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT name FROM customers WHERE acc_p_id::text LIKE '211%' AND comp_id = ? ORDER BY id">
    <SelectParameters><asp:SessionParameter Name="comp_id" SessionField="comp_id" /></SelectParameters>
</asp:SqlDataSource>
<asp:SqlDataSource ID="SqlDataSource_curr" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, name FROM currency ORDER BY id" />
<asp:SqlDataSource ID="SqlDataSource_cc_cus" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, name FROM cc_customers WHERE comp_id = ? ORDER BY acc_no">
    <SelectParameters><asp:SessionParameter Name="comp_id" SessionField="comp_id" /></SelectParameters>
</asp:SqlDataSource>
