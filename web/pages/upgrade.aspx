<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_upgrade" %>
<%@ Register Src="~/userControls/upgrade_uc.ascx" TagPrefix="uc" TagName="upgrade_uc" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:upgrade_uc ID="upgrade_uc" runat="server" />
</asp:Content>
