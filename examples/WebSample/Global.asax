<%@ Application Inherits="WebSample.Global" %>
