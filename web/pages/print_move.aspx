<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_print_move" %>
<%@ Register Src="~/userControls/move_print.ascx" TagPrefix="uc" TagName="move_print" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:move_print ID="uc_test" runat="server" />
</asp:Content>
