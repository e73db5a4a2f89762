<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_report_docs" %>
<%@ Register Src="~/userControls/docs_list.ascx" TagPrefix="uc" TagName="docs_list" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:docs_list ID="uc_test" runat="server" />
</asp:Content>
