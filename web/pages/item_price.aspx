<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_item_price" %>
<%@ Register Src="~/userControls/item_price.ascx" TagPrefix="uc" TagName="item_price" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:item_price ID="uc_test" runat="server" />
</asp:Content>
