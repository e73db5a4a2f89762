<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_report_adj" %>
<%@ Register Src="~/userControls/adj_list.ascx" TagPrefix="uc" TagName="adj_list" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:adj_list ID="uc_test" runat="server" />
</asp:Content>
