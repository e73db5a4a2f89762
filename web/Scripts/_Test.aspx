<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="_Test" %>
<%@ Register Src="~/userControls/users.ascx" TagPrefix="uc" TagName="users" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:users ID="uc_test" runat="server" />
    <dx:ASPxButton ID="ASPxButton1" runat="server" Text="تحديث" OnClick="ASPxButton1_Click" />
</asp:Content>
