<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_items" %>
<%@ Register Src="~/userControls/items.ascx" TagPrefix="uc" TagName="items" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:items ID="uc_test" runat="server" />
</asp:Content>
