<%@ Page Language="C#" CodeFile="Default.aspx.cs" Inherits="Wap_DarenSchool_Default" ContentType="text/vnd.wap.wml" %>
