<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_backup_db" %>
<%@ Register Src="~/userControls/backup_db.ascx" TagPrefix="uc" TagName="backup_db" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:backup_db ID="uc_test" runat="server" />
</asp:Content>
