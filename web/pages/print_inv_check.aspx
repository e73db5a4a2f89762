<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_print_inv_check" %>
<%@ Register Src="~/userControls/inv_check_print.ascx" TagPrefix="uc" TagName="inv_check_print" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:inv_check_print ID="uc_test" runat="server" />
</asp:Content>
