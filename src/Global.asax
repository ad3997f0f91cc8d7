<%@ Application Inherits="Toxic3.Global" %>
