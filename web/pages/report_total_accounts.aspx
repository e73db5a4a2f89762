<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_report_total_accounts" %>
<%@ Register Src="~/userControls/total_accounts.ascx" TagPrefix="uc" TagName="total_accounts" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:total_accounts ID="uc_test" runat="server" />
</asp:Content>
