<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_add_offer" %>
<%@ Register Src="~/userControls/offer_edit.ascx" TagPrefix="uc" TagName="offer_edit" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:offer_edit ID="uc_test" runat="server" />
</asp:Content>
