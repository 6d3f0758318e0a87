/*
 * Looks up the plan between two stop IDs with ResultDA, then loads that plan's points with
 * BusRouteDA into static coordinate lists and stores their length in iPointList_Index; the method
 * is Synchronized because these static lists are shared.
 */
using System.Collections;
using System.Data;
using System.Runtime.CompilerServices;

using BusMapProject.BUS.DataAccess;

namespace BusMapProject.BUS.BusinessLogic
{
    public class FindBusPathBL 
    {
        public static ArrayList arrPointList_CoorX = new ArrayList();
        public static ArrayList arrPointList_CoorY = new ArrayList();
        public static int iPointList_Index = 0;
        public static DataTable dtbViewPointInResult;

        //Load tất cả các điểm trên đường đi
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void ViewBusPathByBusStopBL(ref string strMessageLog, string strBusStopID_Begin, string strBusStopID_End)
        {
            string strResultID = "";

            DataTable dtbListResultByBuStop = ResultDA.ViewResultByBusStopDA(ref strMessageLog, strBusStopID_Begin, strBusStopID_End);
            // Column 0 of the first plan row is the result ID. With no plan, no point is loaded.
            if (dtbListResultByBuStop != null && dtbListResultByBuStop.Rows.Count > 0)
            {
                strResultID = dtbListResultByBuStop.Rows[0][0].ToString();

                // The variable is reused for the point rows; if this call returns null, the guard
                // below skips the loop and the lists stay empty.
                dtbListResultByBuStop = BusRouteDA.ViewPointInResultDA(ref strMessageLog, strResultID);
            }

            arrPointList_CoorX.Clear();
            arrPointList_CoorY.Clear();

            BusStopDA.LoadBusStopDetailDA(ref strMessageLog, strBusStopID_Begin);
 
            if (dtbListResultByBuStop != null)
                foreach (DataRow dtrPoint in dtbListResultByBuStop.Rows)
                {
                    // Point rows carry their X and Y coordinates in columns 2 and 3.
                    arrPointList_CoorX.Add(dtrPoint[2].ToString());
                    arrPointList_CoorY.Add(dtrPoint[3].ToString());
                }

            BusStopDA.LoadBusStopDetailDA(ref strMessageLog, strBusStopID_End);

            iPointList_Index = arrPointList_CoorX.Count;
        }
    }
}
