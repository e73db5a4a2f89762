<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_under" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <div class="alert alert-info">هذه الصفحة قيد التطوير.</div>
</asp:Content>
