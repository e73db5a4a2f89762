<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_report_bills" %>
<%@ Register Src="~/userControls/bills_list.ascx" TagPrefix="uc" TagName="bills_list" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:bills_list ID="uc_test" runat="server" />
</asp:Content>
