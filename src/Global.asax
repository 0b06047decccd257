<%@ Application Codebehind="Global.asax.cs" Inherits="AutoSearch.MvcApplication" Language="C#" %>
