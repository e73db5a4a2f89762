<%@ Control Language="C#" Inherits="userControls_add_cash_account" %>
<%-- pick a cash or bank account, or add one: add_cash_account_show(comp_id, pick) opens it, pick(name) gets the chosen account --%>
<script>
    function add_cash_account_show(comp_id, pick) {
        add_cash_popup.comp_id = String(comp_id);
        add_cash_popup.pick = pick;
        add_cash_panel.PerformCallback('');
        add_cash_popup.Show();
    }
</script>
<dx:BootstrapPopupControl ID="ASPxPopupControl1_cash" runat="server" ClientInstanceName="add_cash_popup" HeaderText="الصندوق" Modal="true">
    <ContentCollection><dx:PopupControlContentControl>
        <dx:BootstrapCallbackPanel ID="ASPxCallbackPanel_add_cash" runat="server" ClientInstanceName="add_cash_panel" OnCallback="ASPxCallbackPanel_add_cash_Callback">
            <ContentCollection><dx:PanelContent>
                <dx:BootstrapRadioButtonList ID="ASPxRadioButtonList1" runat="server" ClientInstanceName="add_cash_list" DataSourceID="SqlDataSource_account_money" TextField="name" ValueField="name">
                    <ClientSideEvents ValueChanged="function (s) { add_cash_popup.Hide(); if (add_cash_popup.pick) add_cash_popup.pick(s.GetValue()); }" />
                </dx:BootstrapRadioButtonList>
            </dx:PanelContent></ContentCollection>
        </dx:BootstrapCallbackPanel>
        <label>حساب جديد</label>
        <dx:BootstrapTextBox ID="account_money" runat="server" ClientInstanceName="add_cash_name" />
        <dx:BootstrapRadioButtonList ID="acc_parent_add" runat="server" DataSourceID="SqlDataSource_main_accounts" TextField="name" ValueField="id" RepeatDirection="Horizontal" />
        <dx:BootstrapButton ID="btn_add_cash" runat="server" Text="إضافة" AutoPostBack="false">
            <ClientSideEvents Click="function () { add_cash_panel.PerformCallback(add_cash_popup.comp_id); }" />
        </dx:BootstrapButton>
    </dx:PopupControlContentControl></ContentCollection>
</dx:BootstrapPopupControl>
<asp:SqlDataSource ID="SqlDataSource_main_accounts" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, name FROM account_tree WHERE id::text LIKE '121%' ORDER BY id" />
<asp:SqlDataSource ID="SqlDataSource_account_money" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, name FROM customers WHERE comp_id = ? AND acc_p_id::text LIKE '121%' ORDER BY id">
    <SelectParameters><asp:SessionParameter Name="comp_id" SessionField="comp_id" /></SelectParameters>
</asp:SqlDataSource>
