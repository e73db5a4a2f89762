<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_roles2" %>
<%@ Register Src="~/userControls/roles2.ascx" TagPrefix="uc" TagName="roles2" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:roles2 ID="uc_test" runat="server" />
</asp:Content>
