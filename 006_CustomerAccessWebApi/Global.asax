<%@ Application Codebehind="Global.asax.cs" Inherits="CustomerAccess.WebApi.WebApiApplication" Language="C#" %>
