<%@ Application Inherits="Melvanex.API.WebApiApplication" Language="C#" %>
