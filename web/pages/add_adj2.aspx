<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_add_adj2" %>
<%@ Register Src="~/userControls/adj2/edit.ascx" TagPrefix="uc" TagName="adj2_edit" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:adj2_edit ID="uc_test" runat="server" />
</asp:Content>
