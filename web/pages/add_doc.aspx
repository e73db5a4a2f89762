<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_add_doc" %>
<%@ Register Src="~/userControls/transactions/doc_in.ascx" TagPrefix="uc" TagName="doc_in" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:doc_in ID="uc_test" runat="server" />
</asp:Content>
