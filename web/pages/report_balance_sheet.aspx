<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_report_balance_sheet" %>
<%@ Register Src="~/userControls/balance_sheet.ascx" TagPrefix="uc" TagName="balance_sheet" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:balance_sheet ID="uc_test" runat="server" />
</asp:Content>
