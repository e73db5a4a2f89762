<%@ Control Language="C#" Inherits="MohasebWA.userControls_info_keyboard" %>
<%-- the journal lines of the document an editor holds: keyboard_bill_info('') for a bill, ('-3') for a voucher --%>
<script>
    function keyboard_bill_info(p) {
        bill_info_popup.Show();
        bill_info_panel.PerformCallback(p);
    }
</script>
<dx:BootstrapPopupControl ID="bill_info_popup" runat="server" ClientInstanceName="bill_info_popup" HeaderText="القيد المحاسبي" Modal="true">
    <ContentCollection><dx:PopupControlContentControl>
        <dx:BootstrapCallbackPanel ID="ASPxCallbackPanel_bill_info" runat="server" ClientInstanceName="bill_info_panel" OnCallback="ASPxCallbackPanel_bill_info_Callback">
            <ContentCollection><dx:PanelContent>
                <dx:BootstrapGridView ID="ASPxGridView_bill_info" runat="server" ClientInstanceName="bill_info_grid" />
            </dx:PanelContent></ContentCollection>
        </dx:BootstrapCallbackPanel>
    </dx:PopupControlContentControl></ContentCollection>
</dx:BootstrapPopupControl>
