<%@ Page Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.ItemFeeds.GenericATOM" %>
