/*
 * User control whose empty Page_Load adds no server-side behavior when loaded.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace BusMapProject.BUS.GUI.PCWebPackage
{
    public partial class WC_ContactUI : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        { }
    }
}
