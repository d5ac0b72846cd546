<%@ Page Language="C#" AutoEventWireup="true" EnableSessionState="True" Inherits="SELVITEC.DataTransfer" %>
