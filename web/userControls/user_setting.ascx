<%@ Control Language="C#" Inherits="userControls_user_setting" %>
<%@ Register Src="~/userControls/users.ascx" TagPrefix="uc" TagName="users" %>
<%@ Register Src="~/userControls/roles.ascx" TagPrefix="uc" TagName="roles" %>
<%@ Register Src="~/userControls/comp_branch.ascx" TagPrefix="uc" TagName="comp_branch" %>
<dx:ASPxPageControl ID="ASPxPageControl1" runat="server" OnActiveTabChanging="ASPxPageControl1_ActiveTabChanging1">
    <TabPages>
        <dx:TabPage Text="المستخدمون">
            <ContentCollection><dx:ContentControl><uc:users ID="users" runat="server" /></dx:ContentControl></ContentCollection>
        </dx:TabPage>
        <dx:TabPage Text="الأدوار والصلاحيات">
            <ContentCollection><dx:ContentControl><uc:roles ID="roles" runat="server" /></dx:ContentControl></ContentCollection>
        </dx:TabPage>
        <dx:TabPage Text="الشركات والفروع">
            <ContentCollection><dx:ContentControl><uc:comp_branch ID="comp_branch" runat="server" /></dx:ContentControl></ContentCollection>
        </dx:TabPage>
    </TabPages>
</dx:ASPxPageControl>
