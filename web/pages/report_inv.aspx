<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_report_inv" %>
<%@ Register Src="~/userControls/inv_list.ascx" TagPrefix="uc" TagName="inv_list" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:inv_list ID="uc_test" runat="server" />
</asp:Content>
