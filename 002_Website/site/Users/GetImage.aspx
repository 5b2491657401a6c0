<%@ Page Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Users.GetImage" %>
