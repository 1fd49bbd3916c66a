/*
 * Fills the web part's repeater with every article from SPRepositry, sorted by title, on each page
 * load.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using PELLATOR.Data;

namespace PELLATOR.WebParts
{
    [ToolboxItemAttribute(false)]
    public partial class ShowStuffFromList : WebPart
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // OrderBy is deferred, so the sort runs only when DataBind enumerates the sequence.
            rptArticles.DataSource = SPRepositry.GetAllArticles()
                .OrderBy(x=>x.Title);
            rptArticles.DataBind();
        }
    }
}
