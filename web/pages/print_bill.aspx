<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_print_bill" %>
<%@ Register Src="~/userControls/bill_print.ascx" TagPrefix="uc" TagName="bill_print" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:bill_print ID="uc_test" runat="server" />
</asp:Content>
