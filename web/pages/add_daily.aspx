<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_add_daily" %>
<%@ Register Src="~/userControls/transactions/daily.ascx" TagPrefix="uc" TagName="daily" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:daily ID="uc_test" runat="server" />
</asp:Content>
