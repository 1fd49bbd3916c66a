/*
 * Abstract base for publishing page layouts; its OnLoad only calls the PublishingLayoutPage load.
 */
using Microsoft.SharePoint.Publishing;
using System;

namespace PELLATOR.Web
{
    public abstract class BaseLayout : PublishingLayoutPage
    {
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }
    }
}
