/*
 * Runs five read-only stored procedures against the database named by the BUS_demo connection
 * string and returns each result as a DataTable. Each method builds its own SqlConnection and a
 * SqlCommand of type StoredProcedure, binds its arguments as typed parameters, and lets
 * SqlDataAdapter.Fill run the query. Errors are not thrown to the caller. Instead, the exception
 * message is written into the caller's strMessageLog and the method returns null, so callers must
 * check for null before reading rows. On success strMessageLog is left as the caller passed it.
 * The only state shared between calls is the connection string.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Configuration;

namespace BusMapProject.BUS.DataAccess
{
    public class BusStopDA
    {
        /// <summary>
        /// Read once, when the class is first used. If the BUS_demo entry is missing from the
        /// config, the indexer gives null and reading ConnectionString throws, so the first call to
        /// any method fails with a TypeInitializationException rather than filling strMessageLog.
        /// </summary>
        private static string strConn = ConfigurationManager.ConnectionStrings["BUS_demo"].ConnectionString;

        //Lấy ra tất cả bến xe
        public static DataTable LoadAllBusStopDA(ref string strMessageLog)
        {
            DataTable dtbAllBusStop = new DataTable();
            SqlConnection conn = new SqlConnection(strConn);

            SqlCommand cmd = new SqlCommand("SP_VIEWALLBUSSTOP");
            cmd.Connection = conn;
            cmd.CommandType = CommandType.StoredProcedure;

            SqlDataAdapter adapter = new SqlDataAdapter(cmd);

            try
            {
                // Fill opens the closed connection itself and closes it again when done, which is
                // why no method calls Open.
                adapter.Fill(dtbAllBusStop);
            }
            catch (Exception ex)
            {
                // Any rows Fill managed to add before the error are dropped with the table, so the
                // caller sees either the full result or null.
                strMessageLog = ex.Message;
                return null;
            }

            return dtbAllBusStop;
        }

        //Lấy các bến xe thuộc tuyến có id
        public static DataTable LoadBusStopByRouteIDDA(ref string strMessageLog, string strBusRouteID)
        {
            DataTable dtbBusStopByRoute = new DataTable();
            SqlConnection conn = new SqlConnection(strConn);

            SqlCommand cmd = new SqlCommand("SP_VIEWBUSSTOPBYROUTEID");
            cmd.Connection = conn;
            cmd.CommandType = CommandType.StoredProcedure;
            // The route id arrives as a string but is declared Int, so it is converted when Fill
            // runs the command. A non-numeric id such as "abc" therefore fails inside the try and
            // comes back as null with the conversion message. A numeric id with no stops gives an
            // empty table, not null.
            cmd.Parameters.Add(new SqlParameter("@BR_ID", SqlDbType.Int)).Value = strBusRouteID;

            SqlDataAdapter adapter = new SqlDataAdapter(cmd);

            try
            {
                adapter.Fill(dtbBusStopByRoute);
            }
            catch (Exception ex)
            {
                strMessageLog = ex.Message;
                return null;
            }

            return dtbBusStopByRoute;
        }

        //Lấy các bến xe trên đường đi từ điểm dừng bắt đầu đến điểm dừng kết thúc
        public static DataTable LoadBusStopDetailByBuStopBegin_EndDA(ref string strMessageLog, string strBusStopBegin, string strBusStopEnd)
        {
            DataTable dtbBusStopByRoute = new DataTable();
            SqlConnection conn = new SqlConnection(strConn);

            SqlCommand cmd = new SqlCommand("SP_VIEWBUSSTOPDETAILBYBUSSTOPBEGIN_END");
            cmd.Connection = conn;
            cmd.CommandType = CommandType.StoredProcedure;
            // Both stop ids are declared NVarChar(10), like the id in LoadBusStopDetailDA, so
            // SqlClient cuts a longer string down to its first ten characters before sending it.
            cmd.Parameters.Add(new SqlParameter("@BS_STARTED_ID", SqlDbType.NVarChar, 10)).Value = strBusStopBegin;
            cmd.Parameters.Add(new SqlParameter("@BS_END_ID", SqlDbType.NVarChar, 10)).Value = strBusStopEnd;

            SqlDataAdapter adapter = new SqlDataAdapter(cmd);

            try
            {
                adapter.Fill(dtbBusStopByRoute);
            }
            catch (Exception ex)
            {
                strMessageLog = ex.Message;
                return null;
            }

            return dtbBusStopByRoute;
        }

        //Lấy ra 1 bến xe dựa vào tên của nó
        public static DataTable ViewBusStopDetailByNameDA(ref string strMessageLog, string strAddress)
        {
            DataTable dtbSearch = new DataTable();
            SqlConnection conn = new SqlConnection(strConn);

            SqlCommand cmd = new SqlCommand("SP_VIEWBUSSTOPDETAILBYNAME");
            cmd.Connection = conn;
            cmd.CommandType = CommandType.StoredProcedure;
            // No size is given here, so the parameter takes the length of strAddress. A whole
            // address such as "3 Tran Hung Dao" is sent unshortened, unlike the ten-character id
            // parameters.
            cmd.Parameters.Add(new SqlParameter("@BS_ADDRESS", SqlDbType.NVarChar)).Value = strAddress;

            SqlDataAdapter adapter = new SqlDataAdapter(cmd);

            try
            {
                adapter.Fill(dtbSearch);
            }
            catch (Exception ex)
            {
                strMessageLog = ex.Message;
                return null;
            }

            return dtbSearch;
        }

        //Lấy thông tin 1 bến xe theo id
        public static DataTable LoadBusStopDetailDA(ref string strMessageLog, string strBusStopID)
        {
            DataTable dtbBusStop = new DataTable();
            SqlConnection conn = new SqlConnection(strConn);

            SqlCommand cmd = new SqlCommand("SP_VIEWBUSSTOPDETAIL");
            cmd.Connection = conn;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter("@BS_ID", SqlDbType.NVarChar, 10)).Value = strBusStopID;

            SqlDataAdapter adapter = new SqlDataAdapter(cmd);

            try
            {
                adapter.Fill(dtbBusStop);
            }
            catch (Exception ex)
            {
                strMessageLog = ex.Message;
                return null;
            }

            return dtbBusStop;
        }
    }
}
