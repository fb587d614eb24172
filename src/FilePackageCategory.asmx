<%@ WebService Language="C#" CodeBehind="FilePackageCategory.asmx.cs" Class="VALRELIO.Services.FileExchange.FilePackageCategoryService" %>
