<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_account_tree2" %>
<%@ Register Src="~/userControls/account_tree2.ascx" TagPrefix="uc" TagName="account_tree2" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:account_tree2 ID="uc_test" runat="server" />
</asp:Content>
