<%@ Control Language="C#" Inherits="userControls_add_item" %>
<%-- quick-add of an item typed into an editor's grid: add_item_show(name, done) opens it, done() runs once it is stored --%>
<script>
    function add_item_show(name, done) {
        add_item_popup.done = done;
        add_item_name.SetValue(name);
        if (add_item_type.GetSelectedIndex() < 0) add_item_type.SetSelectedIndex(0);
        add_item_popup.Show();
        add_item_name.Focus();
    }
    function add_item_saved() {
        add_item_popup.Hide();
        if (add_item_popup.done) add_item_popup.done();
    }
</script>
<dx:BootstrapPopupControl ID="ASPxPopupControl2" runat="server" ClientInstanceName="add_item_popup" HeaderText="إضافة صنف" Modal="true">
    <ContentCollection><dx:PopupControlContentControl>
        <dx:BootstrapCallbackPanel ID="ASPxCallbackPanel2" runat="server" ClientInstanceName="add_item_panel" OnCallback="ASPxCallbackPanel2_Callback">
            <ClientSideEvents EndCallback="add_item_saved" />
            <ContentCollection><dx:PanelContent>
                <label>اسم الصنف</label>
                <dx:BootstrapTextBox ID="acc_name_add" runat="server" ClientInstanceName="add_item_name" />
                <label>نوع الصنف</label>
                <dx:BootstrapComboBox ID="acc_parent_add" runat="server" ClientInstanceName="add_item_type" DataSourceID="SqlDataSource_item_type" TextField="name" ValueField="id" ValueType="System.Int32" />
                <dx:BootstrapButton ID="btn_add" runat="server" Text="إضافة" AutoPostBack="false">
                    <ClientSideEvents Click="function () { add_item_panel.PerformCallback('1'); }" />
                </dx:BootstrapButton>
            </dx:PanelContent></ContentCollection>
        </dx:BootstrapCallbackPanel>
    </dx:PopupControlContentControl></ContentCollection>
</dx:BootstrapPopupControl>
<asp:SqlDataSource ID="SqlDataSource_item_type" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, name FROM item_type WHERE comp_id = ? ORDER BY id">
    <SelectParameters><asp:SessionParameter Name="comp_id" SessionField="comp_id" /></SelectParameters>
</asp:SqlDataSource>
