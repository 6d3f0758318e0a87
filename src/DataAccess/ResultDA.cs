/*
 * Wraps four stored procedures on the BUS_demo connection: stops within a radius of a point, a
 * check whether two stops are linked, inserting a walking route, and finding a plan between two
 * stops. The read methods return a DataTable, or null with the exception text in strMessageLog.
 * CheckBusStopInLineDA returns a code, and CreateWalkingRouteDA returns the error text instead.
 * Each call builds its own SqlConnection, which SqlDataAdapter.Fill opens and closes.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Configuration;
using BusMapProject.BUS.DataTransferObject;

namespace BusMapProject.BUS.DataAccess
{
    public class ResultDA
    {
        /// <summary>
        /// Read once when the type is first used; a missing BUS_demo entry makes the type
        /// initializer throw, so every method of the class fails.
        /// </summary>
        private static string strConn = ConfigurationManager.ConnectionStrings["BUS_demo"].ConnectionString;

       //Kiểm tra bán kính
        
        public static DataTable ViewBusStopInBoundaryDA(ref string strMessageLog, UpdateMapDTO umBusStopRadius)
                {
                    DataTable dtbViewBusStop = new DataTable();
                    SqlConnection conn = new SqlConnection(strConn);

                    SqlCommand cmd = new SqlCommand("SP_VIEWBUSSTOPINBOUNDARY");
                    cmd.Connection = conn;
                    cmd.CommandType = CommandType.StoredProcedure;
                    // The DTO holds strings, which are converted to float when Fill runs; a failed
                    // conversion lands in the catch below.
                    cmd.Parameters.Add(new SqlParameter("@COORDINATE_X", SqlDbType.Float)).Value = umBusStopRadius.BusStopCoorX;
                    cmd.Parameters.Add(new SqlParameter("@COORDINATE_Y", SqlDbType.Float)).Value = umBusStopRadius.BusStopCoorY;
                    cmd.Parameters.Add(new SqlParameter("@RADIDUS", SqlDbType.Float)).Value = umBusStopRadius.Radius;

                    SqlDataAdapter adapter = new SqlDataAdapter(cmd);

                    try
                    {
                        adapter.Fill(dtbViewBusStop);
                        return dtbViewBusStop;

                    }
                    catch (Exception ex)
                    {
                        strMessageLog = ex.Message;
                        return null;
                    }

                }

               //Kiểm tra 2 điểm dừng được nối với nhau
        public static int CheckBusStopInLineDA(ref string strMessageLog, string strBusStopID1, string strBusStopID2)
        {
            DataTable dtbCheckBusStop = new DataTable();
            SqlConnection conn = new SqlConnection(strConn);

            SqlCommand cmd = new SqlCommand("SP_VIEWLISTBUSROUTEBYLINEID");
            cmd.Connection = conn;
            cmd.CommandType = CommandType.StoredProcedure;
            // Both IDs are sent as NVarChar with size 10, so SqlParameter transmits at most 10
            // characters of a longer value.
            cmd.Parameters.Add(new SqlParameter("@BS_STARTED_ID", SqlDbType.NVarChar, 10)).Value = strBusStopID1;
            cmd.Parameters.Add(new SqlParameter("@BS_END_ID", SqlDbType.NVarChar, 10)).Value = strBusStopID2;

            SqlDataAdapter adapter = new SqlDataAdapter(cmd);

            try
            {
                adapter.Fill(dtbCheckBusStop);
            }
            catch (Exception ex)
            {
                strMessageLog = ex.Message;
                // Result codes: 0 when the query failed, 1 when it returned no rows, 2 when it
                // returned at least one row.
                return 0;
            }

            if (dtbCheckBusStop.Rows.Count == 0)
                return 1;

            return 2;
        }
        //Tạo dường đi bộ(thêm 1 dòng tương ứng với 1 tuyến đường đi bộ trong bảng tuyến đường)
		public static string CreateWalkingRouteDA(string BusStopID_Begin, string BusStopID_End, string strDistance, string strTimeTravel)
        {
            DataTable dtbViewBusStop = new DataTable();

            try
            {
                SqlConnection conn = new SqlConnection(strConn);
                SqlCommand cmd = new SqlCommand("SP_INSERTVITUALROUTE");
                cmd.Connection = conn;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@BS_STARTED_ID", SqlDbType.NVarChar, 10)).Value = BusStopID_Begin;
                cmd.Parameters.Add(new SqlParameter("@BS_END_ID", SqlDbType.NVarChar, 10)).Value = BusStopID_End;
                cmd.Parameters.Add(new SqlParameter("@DISTANCE", SqlDbType.Float)).Value = strDistance;
                cmd.Parameters.Add(new SqlParameter("@TIME", SqlDbType.Float)).Value = strTimeTravel;

                SqlDataAdapter adapter = new SqlDataAdapter(cmd);

                // Fill is used only to execute the insert; the filled table is discarded.
                adapter.Fill(dtbViewBusStop);

                // An empty string signals success and the SqlException message signals failure;
                // any other exception type is not caught here.
                return "";
            }
            catch (SqlException e)
            {
                return e.Message;
            }
            
        }
        //Load phương án có ít bến đi bộ nhất
		public static DataTable ViewResultByBusStopDA(ref string strMessageLog, string strBusStopBegin, string strBusStopEnd)
        {
            DataTable dtbResultView = new DataTable();
            SqlConnection conn = new SqlConnection(strConn);

            SqlCommand cmd = new SqlCommand("SP_VIEWATLEASTBS");
            cmd.Connection = conn;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter("@BS_STARTED_ID", SqlDbType.NVarChar, 10)).Value = strBusStopBegin;
            cmd.Parameters.Add(new SqlParameter("@BS_END_ID", SqlDbType.NVarChar, 10)).Value = strBusStopEnd;

            SqlDataAdapter adapter = new SqlDataAdapter(cmd);

            try
            {
                // FindBusPathBL reads column 0 of the first returned row as the result ID.
                adapter.Fill(dtbResultView);
            }
            catch (Exception ex)
            {
                strMessageLog = ex.Message;
                return null;
            }

            return dtbResultView;
        }
  }
}
