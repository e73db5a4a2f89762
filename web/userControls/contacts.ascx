<%@ Control Language="C#" Inherits="userControls_contacts" %>
<h5>الدعم والاشتراك</h5>
<dx:ASPxLabel ID="ASPxLabel1" runat="server" Style="white-space: pre-line" />
<div>
    رقم الجهاز: <dx:ASPxLabel ID="ASPxLabel2" runat="server" ClientInstanceName="imei_label" />
</div>
<dx:BootstrapButton ID="ASPxButton1" runat="server" Text="طلب تفعيل" AutoPostBack="false" ClientVisible="false"
    ClientSideEvents-Click="function(s, e) { popup_add.Show(); }" />
<dx:BootstrapButton ID="ASPxButton2" runat="server" Text="التحقق من التفعيل" AutoPostBack="false" ClientVisible="false"
    ClientSideEvents-Click="function(s, e) { ASPxCallbackPanel1.PerformCallback('2'); }" />
<dx:ASPxCallbackPanel ID="ASPxCallbackPanel1" runat="server" ClientInstanceName="ASPxCallbackPanel1" OnCallback="ASPxCallbackPanel1_Callback">
    <PanelCollection>
        <dx:PanelContent>
            <dx:ASPxLabel ID="ASPxLabel_error" runat="server" ForeColor="Red" />
        </dx:PanelContent>
    </PanelCollection>
</dx:ASPxCallbackPanel>
<dx:ASPxPopupControl ID="popup_add" runat="server" ClientInstanceName="popup_add" HeaderText="طلب تفعيل" Modal="true">
    <ContentCollection>
        <dx:PopupControlContentControl>
            <dx:ASPxPanel ID="Panel1" runat="server">
                <PanelCollection>
                    <dx:PanelContent>
                        <label>الاسم</label>
                        <dx:ASPxTextBox ID="cus_name_add" runat="server" ClientInstanceName="cus_name_add" />
                        <label>الجوال</label>
                        <dx:ASPxTextBox ID="cus_gsm_add" runat="server" ClientInstanceName="cus_gsm_add" />
                        <dx:ASPxButton ID="btOK" runat="server" Text="إرسال" AutoPostBack="false"
                            ClientSideEvents-Click="function(s, e) { popup_add.Hide(); ASPxCallbackPanel1.PerformCallback('1'); }" />
                        <dx:ASPxButton ID="btCancel" runat="server" Text="إلغاء" AutoPostBack="false"
                            ClientSideEvents-Click="function(s, e) { popup_add.Hide(); }" />
                    </dx:PanelContent>
                </PanelCollection>
            </dx:ASPxPanel>
        </dx:PopupControlContentControl>
    </ContentCollection>
</dx:ASPxPopupControl>
