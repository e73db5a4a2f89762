<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_tree2_cc" %>
<%@ Register Src="~/userControls/account/tree2_cc.ascx" TagPrefix="uc" TagName="account_tree2_cc" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:account_tree2_cc ID="uc_test" runat="server" />
</asp:Content>
