<%@ Page Language="C#" Inherits="Account_Login" %>
<!DOCTYPE html>
<html dir="rtl" lang="ar">
<head runat="server">
    <meta charset="utf-8" />
    <title>تسجيل الدخول - محاسب</title>
    <link rel="stylesheet" href="~/Content/bootstrap.css" runat="server" />
</head>
<body>
    <form id="form1" runat="server" class="container" style="max-width: 24rem; margin-top: 4rem;">
        <h4>تسجيل الدخول</h4>
        <div class="form-group">
            <asp:Label runat="server" AssociatedControlID="user_name" Text="اسم المستخدم" />
            <asp:TextBox ID="user_name" runat="server" CssClass="form-control" />
        </div>
        <div class="form-group">
            <asp:Label runat="server" AssociatedControlID="password" Text="كلمة المرور" />
            <asp:TextBox ID="password" runat="server" CssClass="form-control" TextMode="Password" />
        </div>
        <asp:Label ID="error_" runat="server" CssClass="text-danger d-block mb-2" EnableViewState="false" />
        <asp:Button ID="btn_login" runat="server" CssClass="btn btn-primary" Text="دخول" OnClick="btn_login_Click" />
    </form>
</body>
</html>
