<%@ Page Language="C#" MasterPageFile="~/RootMaster.master" Inherits="pages_units" %>
<%@ Register Src="~/userControls/units.ascx" TagPrefix="uc" TagName="units" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <uc:units ID="uc_test" runat="server" />
</asp:Content>
