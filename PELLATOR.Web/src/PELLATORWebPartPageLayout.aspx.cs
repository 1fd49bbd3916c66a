/*
 * Web part page layout on BaseLayout with a title field and one top web part zone; loading only
 * runs the inherited steps.
 */
using Microsoft.SharePoint.WebControls;
using Microsoft.SharePoint.WebPartPages;
using System;

namespace PELLATOR.Web
{
    public class PELLATORWebPartPageLayout : BaseLayout
    {
        #region Control field declarations

        protected global::Microsoft.SharePoint.WebControls.FieldValue lblTitle;
        protected global::Microsoft.SharePoint.WebPartPages.WebPartZone wpzTop;

        #endregion

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

    }
}
