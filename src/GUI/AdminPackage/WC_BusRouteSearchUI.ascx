<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="WC_BusRouteSearchUI.ascx.cs" Inherits="BusMapProject.BUS.GUI.AdminPackage.WC_BusRouteSearchUI" %>
<form method="get" action="Default.aspx">
    Tuyến: <input name="route" />
    Từ bến: <input name="begin" /> đến bến: <input name="end" />
    Tên bến: <input name="name" />
    <input type="submit" value="Tìm" />
</form>
