<%@ Control Language="C#" Inherits="userControls_fab1" %>
<%-- a floating button that adds a row to the screen's grid --%>
<dx:BootstrapButton ID="fab" runat="server" Text="+" AutoPostBack="false" CssClass="dx-fab">
    <ClientSideEvents Click="function () { var g = document.querySelector('[data-dx$=GridView]'); if (g) dx.get(g.id).AddNewRow(); }" />
</dx:BootstrapButton>
