<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_report_items_balance" %>
<%@ Register Src="~/userControls/items_balance_list.ascx" TagPrefix="uc" TagName="items_balance_list" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:items_balance_list ID="uc_test" runat="server" />
</asp:Content>
