<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_report_daily" %>
<%@ Register Src="~/userControls/daily_list.ascx" TagPrefix="uc" TagName="daily_list" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:daily_list ID="uc_test" runat="server" />
</asp:Content>
