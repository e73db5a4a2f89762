<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_report_move" %>
<%@ Register Src="~/userControls/move_list.ascx" TagPrefix="uc" TagName="move_list" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:move_list ID="uc_test" runat="server" />
</asp:Content>
