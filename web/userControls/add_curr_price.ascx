<%@ Control Language="C#" Inherits="userControls_add_curr_price" %>
<%-- the rate of a currency from a date: add_curr_price_show(curr_name, date, done) opens it, done() runs once it is stored --%>
<script>
    function add_curr_price_show(curr_name, date, done) {
        add_curr_popup.done = done;
        add_curr_name.SetValue(curr_name);
        add_curr_date.SetValue(date);
        add_curr_value.SetValue(null);
        add_curr_popup.Show();
        add_curr_value.Focus();
    }
    function add_curr_price_saved() {
        add_curr_popup.Hide();
        if (add_curr_popup.done) add_curr_popup.done();
    }
</script>
<dx:BootstrapPopupControl ID="ASPxPopupControl_add_curr" runat="server" ClientInstanceName="add_curr_popup" HeaderText="سعر العملة" Modal="true">
    <ContentCollection><dx:PopupControlContentControl>
        <dx:BootstrapCallbackPanel ID="ASPxCallbackPanel_add_curr" runat="server" ClientInstanceName="add_curr_panel" OnCallback="ASPxCallbackPanel_add_curr_Callback">
            <ClientSideEvents EndCallback="add_curr_price_saved" />
            <ContentCollection><dx:PanelContent>
                <label>العملة</label>
                <dx:BootstrapTextBox ID="curr_name_" runat="server" ClientInstanceName="add_curr_name" />
                <label>من تاريخ</label>
                <dx:BootstrapTextBox ID="curr_price_date_" runat="server" ClientInstanceName="add_curr_date" />
                <label>السعر</label>
                <dx:BootstrapSpinEdit ID="curr_price_value" runat="server" ClientInstanceName="add_curr_value" />
                <dx:BootstrapButton ID="btn_add" runat="server" Text="إضافة" AutoPostBack="false">
                    <ClientSideEvents Click="function () { add_curr_panel.PerformCallback('1'); }" />
                </dx:BootstrapButton>
            </dx:PanelContent></ContentCollection>
        </dx:BootstrapCallbackPanel>
    </dx:PopupControlContentControl></ContentCollection>
</dx:BootstrapPopupControl>
