<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_print_adj" %>
<%@ Register Src="~/userControls/adj_print.ascx" TagPrefix="uc" TagName="adj_print" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:adj_print ID="uc_test" runat="server" />
</asp:Content>
