<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_unit_item" %>
<%@ Register Src="~/userControls/unit_item.ascx" TagPrefix="uc" TagName="unit_item" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:unit_item ID="uc_test" runat="server" />
</asp:Content>
