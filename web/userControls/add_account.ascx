<%@ Control Language="C#" Inherits="userControls_add_account" %>
<%-- quick-add of an account under a main account: add_account_show(name, done, parent) opens it, done() runs once it is stored --%>
<script>
    function add_account_show(name, done, parent) {
        add_account_popup.done = done;
        add_account_name.SetValue(name);
        if (parent) add_account_parent.SetValue(parent);
        if (add_account_parent.GetSelectedIndex() < 0) add_account_parent.SetSelectedIndex(0);
        add_account_popup.Show();
        add_account_name.Focus();
    }
    function add_account_saved() {
        add_account_popup.Hide();
        if (add_account_popup.done) add_account_popup.done();
    }
</script>
<dx:BootstrapPopupControl ID="ASPxPopupControl2" runat="server" ClientInstanceName="add_account_popup" HeaderText="إضافة حساب" Modal="true">
    <ContentCollection><dx:PopupControlContentControl>
        <dx:BootstrapCallbackPanel ID="ASPxCallbackPanel2" runat="server" ClientInstanceName="add_account_panel" OnCallback="ASPxCallbackPanel2_Callback">
            <ClientSideEvents EndCallback="add_account_saved" />
            <ContentCollection><dx:PanelContent>
                <label>اسم الحساب</label>
                <dx:BootstrapTextBox ID="acc_name_add" runat="server" ClientInstanceName="add_account_name" />
                <label>الحساب الرئيسي</label>
                <dx:BootstrapComboBox ID="acc_parent_add" runat="server" ClientInstanceName="add_account_parent" DataSourceID="SqlDataSource_main_accounts" TextField="name" ValueField="id" ValueType="System.Int32" />
                <dx:BootstrapButton ID="btn_add" runat="server" Text="إضافة" AutoPostBack="false">
                    <ClientSideEvents Click="function () { add_account_panel.PerformCallback('1'); }" />
                </dx:BootstrapButton>
            </dx:PanelContent></ContentCollection>
        </dx:BootstrapCallbackPanel>
    </dx:PopupControlContentControl></ContentCollection>
</dx:BootstrapPopupControl>
<asp:SqlDataSource ID="SqlDataSource_main_accounts" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, name FROM account_tree a WHERE NOT EXISTS (SELECT 1 FROM account_tree b WHERE b.parent_id = a.id) ORDER BY id" />
