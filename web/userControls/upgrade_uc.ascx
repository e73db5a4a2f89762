<%@ Control Language="C#" Inherits="userControls_upgrade_uc" %>
<%-- the latest update notice (app_notif, action_type 1): its text and the page its link names --%>
<dx:ASPxCallbackPanel ID="ASPxCallbackPanel1" runat="server" OnCallback="ASPxCallbackPanel1_Callback">
    <PanelCollection>
        <dx:PanelContent>
            <h5>التحديثات</h5>
            <dx:ASPxLabel ID="ASPxLabel_desc" runat="server" Style="white-space: pre-line" />
            <iframe id="urIframe" runat="server" style="width: 100%; height: 60vh; border: 1px solid #dee2e6"></iframe>
        </dx:PanelContent>
    </PanelCollection>
</dx:ASPxCallbackPanel>
