<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_add_bill" %>
<%@ Register Src="~/userControls/bill_edit.ascx" TagPrefix="uc" TagName="bill_edit" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:bill_edit ID="uc_test" runat="server" />
</asp:Content>
