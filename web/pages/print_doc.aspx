<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_print_doc" %>
<%@ Register Src="~/userControls/doc_print.ascx" TagPrefix="uc" TagName="doc_print" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:doc_print ID="uc_test" runat="server" />
</asp:Content>
