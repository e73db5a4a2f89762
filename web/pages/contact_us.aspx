<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_contact_us" %>
<%@ Register Src="~/userControls/contacts.ascx" TagPrefix="uc" TagName="contacts" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:contacts ID="uc_test" runat="server" />
</asp:Content>
