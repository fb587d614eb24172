<%@ WebService Language="C#" CodeBehind="FilePackageService.asmx.cs" Class="VALRELIO.Services.FileExchange.FilePackageService" %>
