<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_add_move" %>
<%@ Register Src="~/userControls/move_edit.ascx" TagPrefix="uc" TagName="move_edit" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:move_edit ID="uc_test" runat="server" />
</asp:Content>
