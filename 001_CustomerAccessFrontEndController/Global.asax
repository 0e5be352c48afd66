<%@ Application Inherits="CustomerAccess.FrontEnd.MvcApplication" Language="C#" %>
