<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_report_opening" %>
<%@ Register Src="~/userControls/opening_list.ascx" TagPrefix="uc" TagName="opening_list" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:opening_list ID="uc_test" runat="server" />
</asp:Content>
