<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_users" %>
<%@ Register Src="~/userControls/user_setting.ascx" TagPrefix="uc" TagName="user_setting" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:user_setting ID="uc_test" runat="server" />
</asp:Content>
