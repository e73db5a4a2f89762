<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_excel_import" %>
<%@ Register Src="~/userControls/excel_import.ascx" TagPrefix="uc" TagName="excel_import" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:excel_import ID="uc_test" runat="server" />
</asp:Content>
