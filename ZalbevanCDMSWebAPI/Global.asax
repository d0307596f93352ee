<%@ Application Codebehind="Global.asax.cs" Inherits="Zalbevan.CDMS.WebAPI.WebApiApplication" Language="C#" %>
