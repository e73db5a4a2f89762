<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_report_trail_balance" %>
<%@ Register Src="~/userControls/trail_balance.ascx" TagPrefix="uc" TagName="trail_balance" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:trail_balance ID="uc_test" runat="server" />
</asp:Content>
