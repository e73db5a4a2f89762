<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_others" %>
<%@ Register Src="~/userControls/setting_others.ascx" TagPrefix="uc" TagName="setting_others" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:setting_others ID="uc_test" runat="server" />
</asp:Content>
