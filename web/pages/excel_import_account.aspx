<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_excel_import_account" %>
<%@ Register Src="~/userControls/excel_import_account.ascx" TagPrefix="uc" TagName="excel_import_account" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:excel_import_account ID="uc_test" runat="server" />
</asp:Content>
