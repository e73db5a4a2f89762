<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_add_inv" %>
<%@ Register Src="~/userControls/inv_edit.ascx" TagPrefix="uc" TagName="inv_edit" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:inv_edit ID="uc_test" runat="server" />
</asp:Content>
