<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_report_adj2" %>
<%@ Register Src="~/userControls/adj2_list.ascx" TagPrefix="uc" TagName="adj2_list" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:adj2_list ID="uc_test" runat="server" />
</asp:Content>
