<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_add_account_tree" %>
<%@ Register Src="~/userControls/account_tree.ascx" TagPrefix="uc" TagName="account_tree" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:account_tree ID="uc_test" runat="server" />
</asp:Content>
