<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_reports_others" %>
<%@ Register Src="~/userControls/reports_others.ascx" TagPrefix="uc" TagName="reports_others" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:reports_others ID="uc_test" runat="server" />
</asp:Content>
