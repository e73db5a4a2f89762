<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_report_other_template" %>
<%@ Register Src="~/userControls/report_other_template.ascx" TagPrefix="uc" TagName="report_other_template" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:report_other_template ID="uc_test" runat="server" />
</asp:Content>
