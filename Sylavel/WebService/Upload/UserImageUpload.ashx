<%@ WebHandler Language="C#" CodeBehind="UserImageUpload.ashx.cs" Class="Sylavel.WebService.Upload.UserImageUpload" %>
