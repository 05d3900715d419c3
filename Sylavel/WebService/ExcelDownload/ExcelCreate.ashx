<%@ WebHandler Language="C#" CodeBehind="ExcelCreate.ashx.cs" Class="Sylavel.WebService.ExcelDownload.ExcelCreate" %>
