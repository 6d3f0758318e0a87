/*
 * Loads bus stop rows through BusStopDA into static parallel ArrayLists that pages read after each
 * call. One set holds the coordinates of all stops. The other holds coordinates, HTML labels and
 * IDs for whichever subset was loaded last. The three subset loaders (by route, by begin and end
 * stops, and by name) share that second set, so each clears it, fills it and then stores the list
 * length in iBusStopByRouteIndex. Marking the loaders Synchronized locks on the type, so only one
 * runs at a time, though direct reads of the fields take no lock.
 */
using System.Collections;
using System.Data;
using System.Runtime.CompilerServices;

using BusMapProject.BUS.DataAccess;

namespace BusMapProject.BUS.BusinessLogic
{
    public class BusStopBL
    {
        public static int iAllBusStopIndex = 0;
        public static ArrayList arrAllBusStopCoorX = new ArrayList();
        public static ArrayList arrAllBusStopCoorY = new ArrayList();

        
        /// <summary>
        /// Entry count shared by the four lists below, which stay index-aligned: position i in each
        /// list comes from the same row.
        /// </summary>
        public static int iBusStopByRouteIndex = 0;
        public static ArrayList arrBusStopByRouteCoorX = new ArrayList();
        public static ArrayList arrBusStopByRouteCoorY = new ArrayList();
        public static ArrayList arrBusStopByRouteName = new ArrayList();
        public static ArrayList arrBusStopByRouteID = new ArrayList();
        
        /// <summary>
        /// HTML text listing the loaded stops, one line per stop ending in &lt;br&gt;; the
        /// begin-end loader also inserts a bold route header each time the route changes.
        /// </summary>
        public static string strThongTinDuongDi = "";
        private static DataTable dtbAllBusStop;

        //Lấy ra tất cả bến xe
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void LoadAllBusStopBL(ref string strMessageLog)
        {
            arrAllBusStopCoorX.Clear();
            arrAllBusStopCoorY.Clear();
            iAllBusStopIndex = 0;

            // The table is kept so loadBusStopListBL can hand back the full rows later; columns 2
            // and 3 hold the coordinates.
            dtbAllBusStop = BusStopDA.LoadAllBusStopDA(ref strMessageLog);

            foreach (DataRow dtrBusStop in dtbAllBusStop.Rows)
            {
                arrAllBusStopCoorX.Add(dtrBusStop[2].ToString());
                arrAllBusStopCoorY.Add(dtrBusStop[3].ToString());
            }

            iAllBusStopIndex = arrAllBusStopCoorX.Count;
        }
		
		//Lấy đầy đủ thông tin các bến xe
        public static DataTable loadBusStopListBL()
        {
                // Returns the table cached by the last LoadAllBusStopBL call, or null if that
                // method has not run yet.
                return dtbAllBusStop;
        }
		//Lấy các bến xe thuộc tuyến có id
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void LoadBusStopByRouteIDBL(ref string strMessageLog, string strBusRouteID)
        {
            arrBusStopByRouteCoorX.Clear();
            arrBusStopByRouteCoorY.Clear();
            arrBusStopByRouteName.Clear();
            arrBusStopByRouteID.Clear();
            iBusStopByRouteIndex = 0;
            strThongTinDuongDi = "";

            DataTable dtbBusStopByRoute = BusStopDA.LoadBusStopByRouteIDDA(ref strMessageLog, strBusRouteID);

            // On a null or empty result the lists stay cleared and the index stays 0.
            if (dtbBusStopByRoute != null && dtbBusStopByRoute.Rows.Count > 0)
            {
                foreach (DataRow dtrBusStopByRoute in dtbBusStopByRoute.Rows)
                {
                    arrBusStopByRouteCoorX.Add(dtrBusStopByRoute[3].ToString());
                    arrBusStopByRouteCoorY.Add(dtrBusStopByRoute[4].ToString());
                    // The label is column 0 in bold, a line break, then column 1; column 0 of A1
                    // with column 1 of Y gives <b>A1</b><br>Y.
                    arrBusStopByRouteName.Add("<b>" + dtrBusStopByRoute[0].ToString() + "</b><br>" + dtrBusStopByRoute[1].ToString());
                    arrBusStopByRouteID.Add(dtrBusStopByRoute[0].ToString());

                    strThongTinDuongDi += "- Bến xe "+dtrBusStopByRoute[0]+" ở "+dtrBusStopByRoute[1]+ "<br>";

                }

                iBusStopByRouteIndex = arrBusStopByRouteCoorX.Count;
            }
        }
		
		//Lấy các bến xe trên đường đi từ điểm dừng bắt đầu đến điểm dừng kết thúc
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void LoadBusStopByBusStopBegin_EndBL(ref string strMessageLog, string strBusStopBegin, string strBusStopEnd)
        {
            arrBusStopByRouteCoorX.Clear();
            arrBusStopByRouteCoorY.Clear();
            arrBusStopByRouteName.Clear();
            arrBusStopByRouteID.Clear();

            iBusStopByRouteIndex = 0;
            strThongTinDuongDi = "";
            // Route number of the previous row; starting at 0 makes the first row get a header
            // unless its route is 0.
            int tuyenxeSau = 0;
            DataTable dtbBusStopByRoute = BusStopDA.LoadBusStopDetailByBuStopBegin_EndDA(ref strMessageLog, strBusStopBegin, strBusStopEnd);

            foreach (DataRow dtrBusStopByRoute in dtbBusStopByRoute.Rows)
            {
                arrBusStopByRouteCoorX.Add(dtrBusStopByRoute[3].ToString());
                arrBusStopByRouteCoorY.Add(dtrBusStopByRoute[4].ToString());

                // Column 6 is the route number, parsed with int.Parse, which throws on a
                // non-integer value. Rows with routes 5, 5, 12 give a Tuyến 5 header before the
                // first stop and a Tuyến 12 header before the third.
                if (tuyenxeSau != int.Parse(dtrBusStopByRoute[6].ToString()))
                {
                    strThongTinDuongDi += "<b>Tuyến " + dtrBusStopByRoute[6].ToString() + "</b><br>";

                    tuyenxeSau = int.Parse(dtrBusStopByRoute[6].ToString());
                }

                strThongTinDuongDi += "- Bến xe " + dtrBusStopByRoute[0] + " ở " + dtrBusStopByRoute[1] + "<br>";

                arrBusStopByRouteID.Add(dtrBusStopByRoute[0].ToString());
                arrBusStopByRouteName.Add("<b>" + dtrBusStopByRoute[0].ToString() + "</b><br>" + dtrBusStopByRoute[1].ToString());
            }

            iBusStopByRouteIndex = arrBusStopByRouteCoorX.Count;
        }
		//Lấy ra 1 bến xe dựa vào tên của nó
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void ViewBusStopDetailByNameBL(ref string strMessageLog, string strAddress)
        {
            arrBusStopByRouteCoorX.Clear();
            arrBusStopByRouteCoorY.Clear();
            arrBusStopByRouteName.Clear();
            arrBusStopByRouteID.Clear();
            iBusStopByRouteIndex = 0;

            DataTable dtbSearch = BusStopDA.ViewBusStopDetailByNameDA(ref strMessageLog, strAddress);

            foreach (DataRow dtrBusStopByRoute in dtbSearch.Rows)
            {
                arrBusStopByRouteName.Add("<b>" + dtrBusStopByRoute[0].ToString() + "</b><br>" + dtrBusStopByRoute[1].ToString());
                arrBusStopByRouteCoorX.Add(dtrBusStopByRoute[2].ToString());
                arrBusStopByRouteCoorY.Add(dtrBusStopByRoute[3].ToString());
                arrBusStopByRouteID.Add(dtrBusStopByRoute[0].ToString());
            }

            // Uses the row count, which equals the list length because each row adds one entry;
            // here columns 2 and 3 hold the coordinates, not 3 and 4 as in the route queries.
            iBusStopByRouteIndex = dtbSearch.Rows.Count;
        }
    }
}
