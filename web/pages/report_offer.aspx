<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_report_offer" %>
<%@ Register Src="~/userControls/offer_list.ascx" TagPrefix="uc" TagName="offer_list" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:offer_list ID="uc_test" runat="server" />
</asp:Content>
