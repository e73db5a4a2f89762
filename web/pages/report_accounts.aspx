<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_report_accounts" %>
<%@ Register Src="~/userControls/account_list.ascx" TagPrefix="uc" TagName="account_list" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:account_list ID="uc_test" runat="server" />
</asp:Content>
