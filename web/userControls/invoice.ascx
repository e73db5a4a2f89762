<%@ Control Language="C#" Inherits="MohasebWA.userControls_invoice" %>
<dx:ASPxFormLayout ID="ASPxFormLayout1" runat="server" />
