<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_print_account" %>
<%@ Register Src="~/userControls/account_print.ascx" TagPrefix="uc" TagName="account_print" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:account_print ID="uc_test" runat="server" />
</asp:Content>
