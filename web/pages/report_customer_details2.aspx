<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_report_customer_details2" %>
<%@ Register Src="~/userControls/customer_details_cash.ascx" TagPrefix="uc" TagName="customer_details_cash" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:customer_details_cash ID="uc_test" runat="server" />
</asp:Content>
