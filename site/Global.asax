<%@ Application Inherits="ASP.global_asax" ClassName="DormeRoConsoleApplication" Language="C#" %>
