<%@ Page Language="C#" Inherits="FeedPage" %>
