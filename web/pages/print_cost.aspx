<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_print_cost" %>
<%@ Register Src="~/userControls/cost_print.ascx" TagPrefix="uc" TagName="cost_print" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:cost_print ID="uc_test" runat="server" />
</asp:Content>
