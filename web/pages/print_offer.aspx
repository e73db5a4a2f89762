<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_print_offer" %>
<%@ Register Src="~/userControls/offer_print.ascx" TagPrefix="uc" TagName="offer_print" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:offer_print ID="uc_test" runat="server" />
</asp:Content>
