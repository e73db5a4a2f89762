<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_add_open_tr" %>
<%@ Register Src="~/userControls/transactions/opening.ascx" TagPrefix="uc" TagName="opening" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:opening ID="uc_test" runat="server" />
</asp:Content>
