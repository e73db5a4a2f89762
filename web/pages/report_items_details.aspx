<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_report_items_details" %>
<%@ Register Src="~/userControls/items_balance_details.ascx" TagPrefix="uc" TagName="items_balance_details" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:items_balance_details ID="uc_test" runat="server" />
</asp:Content>
