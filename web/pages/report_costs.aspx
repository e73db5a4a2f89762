<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_report_costs" %>
<%@ Register Src="~/userControls/cost_list.ascx" TagPrefix="uc" TagName="cost_list" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:cost_list ID="uc_test" runat="server" />
</asp:Content>
