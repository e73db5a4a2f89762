<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_report_customer_details" %>
<%@ Register Src="~/userControls/customer_details_list.ascx" TagPrefix="uc" TagName="customer_details_list" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:customer_details_list ID="uc_test" runat="server" />
</asp:Content>
