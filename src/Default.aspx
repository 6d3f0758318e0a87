<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="BusMapProject.BUS.Default" %>
<%@ Register TagPrefix="uc" TagName="BusRouteSearch" Src="~/GUI/AdminPackage/WC_BusRouteSearchUI.ascx" %>
<%@ Register TagPrefix="uc" TagName="Contact" Src="~/GUI/PCWebPackage/WC_ContactUI.ascx" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>Bản đồ xe buýt</title></head>
<body>
    <uc:BusRouteSearch runat="server" />
    <%= strKetQua %>
    <uc:Contact runat="server" />
</body>
</html>
