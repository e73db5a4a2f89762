<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_add_inv_check" %>
<%@ Register Src="~/userControls/inv_check_edit.ascx" TagPrefix="uc" TagName="inv_check_edit" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:inv_check_edit ID="uc_test" runat="server" />
</asp:Content>
