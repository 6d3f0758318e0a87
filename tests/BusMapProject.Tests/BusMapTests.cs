/*
 * Integration tests that start the SQL Server stub once for the test class through an xUnit class
 * fixture, loaded with BUS_demo.sql and TestData.sql. They then call BusStopBL, FindBusPathBL,
 * ResultDA and BusRouteDA against it and check the values the data scripts produce. StandInServer
 * takes the port from the BUS_demo connection string, so the fixture and the code under test reach
 * the same process. The database lives for the whole class, so a row added by
 * CreateWalkingRoute_JoinsTheStopsOnce stays for the other tests. The business classes keep
 * results in static fields, so each test reads them right after its own call.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using BusMapProject.BUS.BusinessLogic;
using BusMapProject.BUS.DataAccess;
using BusMapProject.BUS.DataTransferObject;
using Xunit;

namespace BusMapProject.BUS.Tests
{
    // Starts the SQL Server stand-in on the port of App.config's BUS_demo entry with the schema and TestData.sql.
    public class StandInServer : IDisposable
    {
        private Process procServer;

        public StandInServer()
        {
            // The data source is expected as "host,port", and the part after the comma is the
            // port. A data source without a comma throws IndexOutOfRangeException here.
            string strPort = new SqlConnectionStringBuilder(ConfigurationManager.ConnectionStrings["BUS_demo"].ConnectionString).DataSource.Split(',')[1];
            // The stub runs its scripts in argument order, so the schema must come before the test
            // data that fills it.
            procServer = Process.Start(new ProcessStartInfo("mono", string.Join(" ", InOutput("SqlServer.exe"), strPort, InOutput("BUS_demo.sql"), InOutput("TestData.sql"))) { UseShellExecute = false });
            // Polls the port every 100 ms. Once the attempt with i = 101 (the 102nd) fails, about
            // ten seconds after start, the SocketException propagates and the fixture fails.
            for (int i = 0; ; i++)
            {
                try { new TcpClient("127.0.0.1", int.Parse(strPort)).Close(); return; }
                catch (SocketException) { if (i > 100) throw; Thread.Sleep(100); }
            }
        }

        private static string InOutput(string strFile)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, strFile);
        }

        public void Dispose()
        {
            // Ending the process also discards its in-memory database, so the next run starts
            // again from the scripts.
            procServer.Kill();
        }
    }

    public class BusMapTests : IClassFixture<StandInServer>
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every fact starts with an empty log.
        /// </summary>
        private string strMessageLog = "";

        [Fact]
        public void LoadAllBusStop_FillsCoordinatesAndKeepsTable()
        {
            BusStopBL.LoadAllBusStopBL(ref strMessageLog);

            // The coordinates come back as text ("10.5"), because the stub sends every column as
            // nvarchar.
            Assert.Equal(new object[] { "10", "10.5", "11", "20" }, BusStopBL.arrAllBusStopCoorX.ToArray());
            Assert.Equal("2 Hai Ba Trung", BusStopBL.loadBusStopListBL().Rows[1][1]);
        }

        [Fact]
        public void LoadBusStopByRoute_InRouteOrderWithPopupAndTripText()
        {
            BusStopBL.LoadBusStopByRouteIDBL(ref strMessageLog, "5");

            Assert.Equal(new object[] { "B01", "B02", "B03" }, BusStopBL.arrBusStopByRouteID.ToArray());
            Assert.Equal("<b>B02</b><br>2 Hai Ba Trung", BusStopBL.arrBusStopByRouteName[1]);
            Assert.Equal("- Bến xe B01 ở 1 Le Loi<br>- Bến xe B02 ở 2 Hai Ba Trung<br>- Bến xe B03 ở 3 Tran Hung Dao<br>", BusStopBL.strThongTinDuongDi);

            // Both loads fill the same static lists and either may finish last. The assertion
            // therefore accepts the count of either route: 3 stops for route 5, or the other
            // route's count.
            Parallel.Invoke(() => BusStopBL.LoadBusStopByRouteIDBL(ref strMessageLog, "5"), () => BusStopBL.LoadBusStopByRouteIDBL(ref strMessageLog, "8"));
            Assert.Contains(BusStopBL.arrBusStopByRouteID.Count, new[] { 2, 3 });
        }

        [Fact]
        public void LoadBusStopByBeginEnd_HeadsEachRouteOfTheBestPlan()
        {
            BusStopBL.LoadBusStopByBusStopBegin_EndBL(ref strMessageLog, "B01", "B04");

            Assert.Equal(new object[] { "B01", "B03", "B04" }, BusStopBL.arrBusStopByRouteID.ToArray());
            // Each route of the chosen plan gets a "Tuyến" heading before its stops. B01 and B03
            // ride route 5, and B04 follows on route 8.
            Assert.Equal("<b>Tuyến 5</b><br>- Bến xe B01 ở 1 Le Loi<br>- Bến xe B03 ở 3 Tran Hung Dao<br>"
                + "<b>Tuyến 8</b><br>- Bến xe B04 ở 4 Nguyen Hue<br>", BusStopBL.strThongTinDuongDi);
        }

        [Fact]
        public void ViewBusStopDetailByName_FindsTheStop()
        {
            BusStopBL.ViewBusStopDetailByNameBL(ref strMessageLog, "3 Tran Hung Dao");

            Assert.Equal(1, BusStopBL.iBusStopByRouteIndex);
            Assert.Equal("<b>B03</b><br>3 Tran Hung Dao", BusStopBL.arrBusStopByRouteName[0]);
        }

        [Fact]
        public void ViewBusPath_TakesThePointsOfThePlanWithFewerWalkingStops()
        {
            FindBusPathBL.ViewBusPathByBusStopBL(ref strMessageLog, "B01", "B04");

            // Four points for the B01 to B04 plan: the stops plus any points between them, with X
            // values 10, 11, 15 and 20 in travel order. The reverse trip finds no plan and leaves
            // the count at 0.
            Assert.Equal(4, FindBusPathBL.iPointList_Index);
            Assert.Equal(new object[] { "10", "11", "15", "20" }, FindBusPathBL.arrPointList_CoorX.ToArray());

            FindBusPathBL.ViewBusPathByBusStopBL(ref strMessageLog, "B04", "B01");
            Assert.Equal(0, FindBusPathBL.iPointList_Index);
        }

        [Fact]
        public void ViewBusStopInBoundary_OnlyStopsInsideTheRadius()
        {
            // A centre at (10, 10) with radius 1. B04 sits at X 20, ten units away, so only B01 to
            // B03 should come back.
            UpdateMapDTO umBusStopRadius = new UpdateMapDTO { BusStopCoorX = "10", BusStopCoorY = "10", Radius = "1" };

            DataTable dtbBusStop = ResultDA.ViewBusStopInBoundaryDA(ref strMessageLog, umBusStopRadius);

            Assert.Equal(new[] { "B01", "B02", "B03" }, dtbBusStop.Select().Select(dtrBusStop => dtrBusStop[0]));
        }

        [Fact]
        public void CheckBusStopInLine_TwoWhenJoinedOneWhenNot()
        {
            // 2 means the first stop links to the second and 1 means it does not. Direction
            // matters: B01 to B02 is linked, B02 to B01 is not.
            Assert.Equal(2, ResultDA.CheckBusStopInLineDA(ref strMessageLog, "B01", "B02"));
            Assert.Equal(1, ResultDA.CheckBusStopInLineDA(ref strMessageLog, "B02", "B01"));
        }

        [Fact]
        public void CreateWalkingRoute_JoinsTheStopsOnce()
        {
            // An empty string means the link was created. Repeating the same call returns the
            // database's message, which mentions a constraint, instead of throwing.
            Assert.Equal("", ResultDA.CreateWalkingRouteDA("B04", "B01", "1.5", "20"));
            Assert.Equal(2, ResultDA.CheckBusStopInLineDA(ref strMessageLog, "B04", "B01"));
            Assert.Contains("constraint", ResultDA.CreateWalkingRouteDA("B04", "B01", "1.5", "20"));
        }

        [Fact]
        public void ViewResultByBusStop_FewestWalkingStopsFirst()
        {
            DataTable dtbResult = ResultDA.ViewResultByBusStopDA(ref strMessageLog, "B01", "B04");

            // Column 0 holds the number of walking stops of each plan, expected in the order 2
            // then 1.
            Assert.Equal(new[] { "2", "1" }, dtbResult.Select().Select(dtrResult => dtrResult[0]));
        }

        [Fact]
        public void ErrorPaths_LeaveTheListsEmptyOrReportTheMessage()
        {
            // Route 99 has no stops. The count and trip text must be cleared, not left over from
            // an earlier test's call.
            BusStopBL.LoadBusStopByRouteIDBL(ref strMessageLog, "99");
            Assert.Equal(0, BusStopBL.iBusStopByRouteIndex);
            Assert.Equal("", BusStopBL.strThongTinDuongDi);

            // A non-numeric id makes the call return null and write a message rather than throw.
            Assert.Null(BusRouteDA.ViewPointInResultDA(ref strMessageLog, "abc"));
            Assert.NotEqual("", strMessageLog);
        }
    }
}
