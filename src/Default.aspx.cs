/*
 * Chooses one query from the query string, runs it through BusStopBL (and FindBusPathBL for a
 * trip), and builds strKetQua as lines of HTML for the page to print. The business classes leave
 * their results in static fields. The call and the reading of those fields therefore happen inside
 * one lock on typeof(BusStopBL), so another request taking the same lock cannot refill the lists
 * between them. Any error message, logged or thrown, is HTML-encoded and added at the end.
 */
using System;
using System.Data;
using System.Web;

using BusMapProject.BUS.BusinessLogic;

namespace BusMapProject.BUS
{
    public partial class Default : System.Web.UI.Page
    {
        protected string strKetQua = "";

        //Gọi tầng nghiệp vụ theo ô tìm kiếm và in ra những gì nó đã điền
        protected void Page_Load(object sender, EventArgs e)
        {
            string strMessageLog = "";
            string strBegin = Request.QueryString["begin"], strEnd = Request.QueryString["end"];
            //Nạp và đọc các danh sách dùng chung trong cùng một lượt
            lock (typeof(BusStopBL))
            try
            {
                // The order of the tests decides the query. A route wins even when begin and end
                // are also given. A trip needs both begin and end, and with only one of them the
                // request falls through to name or to the full list.
                if (!String.IsNullOrEmpty(Request.QueryString["route"]))
                {
                    BusStopBL.LoadBusStopByRouteIDBL(ref strMessageLog, Request.QueryString["route"]);
                    ShowBusStops(BusStopBL.strThongTinDuongDi);
                }
                else if (!String.IsNullOrEmpty(strBegin) && !String.IsNullOrEmpty(strEnd))
                {
                    BusStopBL.LoadBusStopByBusStopBegin_EndBL(ref strMessageLog, strBegin, strEnd);
                    ShowBusStops(BusStopBL.strThongTinDuongDi + "<h3>Đường đi</h3>");
                    // The stop list is written first, then the heading, then each point of the
                    // path as "(X, Y)". iPointList_Index is the count of points filled by this
                    // call.
                    FindBusPathBL.ViewBusPathByBusStopBL(ref strMessageLog, strBegin, strEnd);
                    for (int i = 0; i < FindBusPathBL.iPointList_Index; i++)
                        strKetQua += "(" + FindBusPathBL.arrPointList_CoorX[i] + ", " + FindBusPathBL.arrPointList_CoorY[i] + ")<br>";
                }
                else if (!String.IsNullOrEmpty(Request.QueryString["name"]))
                {
                    BusStopBL.ViewBusStopDetailByNameBL(ref strMessageLog, Request.QueryString["name"]);
                    ShowBusStops("");
                }
                else
                {
                    BusStopBL.LoadAllBusStopBL(ref strMessageLog);
                    foreach (DataRow dtrBusStop in BusStopBL.loadBusStopListBL().Rows)
                        strKetQua += HttpUtility.HtmlEncode(dtrBusStop[0] + " " + dtrBusStop[1]) + " (" + dtrBusStop[2] + ", " + dtrBusStop[3] + ")<br>";
                }
            }
            catch (Exception ex)
            {
                // A message already logged by a business call is kept in preference to the
                // exception that followed it.
                if (strMessageLog == "")
                    strMessageLog = ex.Message;
            }

            if (strMessageLog != "")
                strKetQua += "<p>" + HttpUtility.HtmlEncode(strMessageLog) + "</p>";
        }

        //Các bến xe với chữ trong popup và tọa độ, rồi phần chữ theo sau
        private void ShowBusStops(string strTheoSau)
        {
            // Entries are appended without encoding because BusStopBL puts markup in the names,
            // for example "<b>B02</b><br>2 Hai Ba Trung".
            for (int i = 0; i < BusStopBL.iBusStopByRouteIndex; i++)
                strKetQua += BusStopBL.arrBusStopByRouteName[i] + " (" + BusStopBL.arrBusStopByRouteCoorX[i] + ", " + BusStopBL.arrBusStopByRouteCoorY[i] + ")<br>";
            strKetQua += strTheoSau;
        }
    }
}
