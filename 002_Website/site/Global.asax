<%@ Application Inherits="SyleLix.WebSite.Global" Language="C#" %>
