<%@ Control Language="C#" Inherits="userControls_add_curr_price_tr" %>
<%-- the exchange rates of the draft's lines: add_curr_price_tr_show(bill_id, done) lists them (-2 journal, -3 voucher); done() runs after a rate is changed --%>
<script>
    function add_curr_price_tr_show(bill_id, done) {
        add_curr_tr_hf.Set('cpVal', bill_id);
        add_curr_tr_hf.done = done;
        add_curr_tr_panel.PerformCallback('-1');
    }
    function add_curr_price_tr_end(s) {
        if (s.cpCurrencyUpdated && add_curr_tr_hf.done) add_curr_tr_hf.done();
    }
</script>
<dx:ASPxHiddenField ID="hf_bill_id" runat="server" ClientInstanceName="add_curr_tr_hf" />
<dx:BootstrapCallbackPanel ID="ASPxCallbackPanel_curr_list" runat="server" ClientInstanceName="add_curr_tr_panel" OnCallback="ASPxCallbackPanel_add_curr_Callback">
    <ContentCollection><dx:PanelContent>
        <dx:BootstrapPopupControl ID="pcMain_curr_list" runat="server" ClientInstanceName="add_curr_tr_popup" HeaderText="أسعار الصرف" Modal="true">
            <ContentCollection><dx:PopupControlContentControl>
                <dx:ASPxPanel ID="ASPxPanel1" runat="server">
                    <PanelCollection><dx:PanelContent>
                        <dx:BootstrapGridView ID="ASPxGridView_curr_list" runat="server" ClientInstanceName="add_curr_tr_grid" DataSourceID="SqlDataSource1" KeyFieldName="id;price"
                            AutoGenerateColumns="False" OnRowUpdating="ASPxGridView_curr_list_RowUpdating">
                            <ClientSideEvents EndCallback="add_curr_price_tr_end" />
                            <Columns>
                                <dx:BootstrapGridViewCommandColumn ShowEditButton="true" />
                                <dx:BootstrapGridViewTextColumn FieldName="name" Caption="العملة" ReadOnly="true" />
                                <dx:BootstrapGridViewSpinEditColumn FieldName="price" Caption="سعر الصرف" />
                            </Columns>
                        </dx:BootstrapGridView>
                    </dx:PanelContent></PanelCollection>
                </dx:ASPxPanel>
            </dx:PopupControlContentControl></ContentCollection>
        </dx:BootstrapPopupControl>
    </dx:PanelContent></ContentCollection>
</dx:BootstrapCallbackPanel>
<%-- without a document (bill_id null: the grid's own callbacks) the rates of the session's draft --%>
<asp:SqlDataSource ID="SqlDataSource1" runat="server" CancelSelectOnNullParameter="false" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT a.curr_id id, b.name, a.curr_price price FROM tr_p_temps a, currency b
        WHERE a.bill_id = COALESCE(?, a.bill_id) AND a.curr_id = b.id AND a.curr_id != 0 AND a.user_id = ? AND a.session_id = ?
        UNION SELECT a.p_curr_id, b.name, a.p_curr_price FROM tr_p_temps a, currency b
        WHERE a.bill_id = COALESCE(?, a.bill_id) AND a.p_curr_id = b.id AND a.p_curr_id != 0 AND a.user_id = ? AND a.session_id = ? ORDER BY 1 DESC">
    <SelectParameters>
        <asp:Parameter Name="bill_id1" />
        <asp:SessionParameter Name="user_id" SessionField="user_id" />
        <asp:SessionParameter Name="session_id" SessionField="session_id" />
        <asp:Parameter Name="bill_id2" />
        <asp:SessionParameter Name="user_id2" SessionField="user_id" />
        <asp:SessionParameter Name="session_id2" SessionField="session_id" />
    </SelectParameters>
</asp:SqlDataSource>
