<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_currency" %>
<%@ Register Src="~/userControls/currency.ascx" TagPrefix="uc" TagName="currency" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:currency ID="uc_test" runat="server" />
</asp:Content>
