/*
 * Runs the stored procedure SP_VIEWPOINTINRESULT for one result ID and returns its point rows, or
 * returns null with the exception text in strMessageLog.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Configuration;

using BusMapProject.BUS.DataTransferObject;

namespace BusMapProject.BUS.DataAccess
{
    public class BusRouteDA
    {
        private static string strConn = ConfigurationManager.ConnectionStrings["BUS_demo"].ConnectionString;

        //Tìm các điểm trung gian có trong phương án tốt nhất(đi bộ&xe máy)
        public static DataTable ViewPointInResultDA(ref string strMessageLog, string strResultID)
        {
            DataTable dtbViewPoint = new DataTable();
            SqlConnection conn = new SqlConnection(strConn);
         
            SqlCommand cmd = new SqlCommand("SP_VIEWPOINTINRESULT");
            cmd.Connection = conn;
            cmd.CommandType = CommandType.StoredProcedure;
            // The string is converted to int when the command runs, so a non-numeric ID fails
            // inside Fill and is caught below.
            cmd.Parameters.Add(new SqlParameter("@RE_ID", SqlDbType.Int)).Value = strResultID;

            SqlDataAdapter adapter = new SqlDataAdapter(cmd);

            try
            {
                // Fill opens and closes the connection itself.
                adapter.Fill(dtbViewPoint);
            }
            catch (Exception ex)
            {
                strMessageLog = ex.Message;
                return null;
            }

            return dtbViewPoint;

        }
    }
}
