<%@ Application Language="C#" Inherits="Mohaseb.global_asax" %>
