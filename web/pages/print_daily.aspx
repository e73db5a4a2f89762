<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_print_daily" %>
<%@ Register Src="~/userControls/daily_print.ascx" TagPrefix="uc" TagName="daily_print" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:daily_print ID="uc_test" runat="server" />
</asp:Content>
