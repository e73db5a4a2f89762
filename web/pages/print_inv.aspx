<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_print_inv" %>
<%@ Register Src="~/userControls/inv_print.ascx" TagPrefix="uc" TagName="inv_print" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:inv_print ID="uc_test" runat="server" />
</asp:Content>
