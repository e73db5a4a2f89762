<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_report_cost_details" %>
<%@ Register Src="~/userControls/cost_details_list.ascx" TagPrefix="uc" TagName="cost_details_list" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:cost_details_list ID="uc_test" runat="server" />
</asp:Content>
