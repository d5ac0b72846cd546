<%@ Page Language="C#" Inherits="ScreenshotImgSvc" EnableViewState="false" %>
