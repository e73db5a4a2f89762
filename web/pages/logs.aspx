<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_logs" %>
<%@ Register Src="~/userControls/logs.ascx" TagPrefix="uc" TagName="logs" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:logs ID="uc_test" runat="server" />
</asp:Content>
