<%@ Application Language="C#" Inherits="Mohaseb.Global" %>
