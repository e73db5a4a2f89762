<%@ Page Language="C#" Inherits="pages_download_" %>
<html><head runat="server"></head></html>
