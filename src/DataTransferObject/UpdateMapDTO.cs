/*
 * Carries a point's X and Y coordinates and a search radius as strings, which
 * ResultDA.ViewBusStopInBoundaryDA sends to the database as float parameters.
 */
using System;
namespace BusMapProject.BUS.DataTransferObject
{
    public class UpdateMapDTO
    {
        private String strBusStopCoorX;

        public String BusStopCoorX
        {
            get { return strBusStopCoorX; }
            set { strBusStopCoorX = value; }
        }
        private String strBusStopCoorY;

        public String BusStopCoorY
        {
            get { return strBusStopCoorY; }
            set { strBusStopCoorY = value; }
        }
        private String strRadius;

        public String Radius
        {
            get { return strRadius; }
            set { strRadius = value; }
        }
    }
}
