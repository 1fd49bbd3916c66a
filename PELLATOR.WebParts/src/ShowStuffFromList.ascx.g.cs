using System;
using System.ComponentModel;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace PELLATOR.WebParts
{
    public partial class ShowStuffFromList
    {
        public static implicit operator TemplateControl(ShowStuffFromList target)
        {
            return target == null ? null : target.TemplateControl;
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            InitializeControl();
        }

        private void InitializeControl()
        {
            BuildControlTree(this);
            this.Load += new EventHandler(Page_Load);
        }

        private void BuildControlTree(ShowStuffFromList container)
        {
            Repeater repeater = BuildArticlesRepeater();
            IParserAccessor parser = container;
            parser.AddParsedSubObject(repeater);
        }

        private Repeater BuildArticlesRepeater()
        {
            Repeater repeater = new Repeater();
            rptArticles = repeater;
            repeater.ItemTemplate = new CompiledTemplateBuilder(new BuildTemplateMethod(BuildArticleItem));
            repeater.ID = "rptArticles";
            return repeater;
        }

        private void BuildArticleItem(Control container)
        {
            DataBoundLiteralControl itemMarkup = CreateArticleItemMarkup();
            IParserAccessor parser = container;
            parser.AddParsedSubObject(itemMarkup);
        }

        private DataBoundLiteralControl CreateArticleItemMarkup()
        {
            DataBoundLiteralControl itemMarkup = new DataBoundLiteralControl(3, 2);
            itemMarkup.TemplateControl = this;
            itemMarkup.SetStaticString(0, "\r\n        <div>\r\n            <div style=\"float:left;\">\r\n                ");
            itemMarkup.SetStaticString(1, "\r\n            </div>\r\n            <div style=\"float:left;\">\r\n                <a href='");
            itemMarkup.SetStaticString(2, "'>Read...</a>\r\n            </div>\r\n            <div style=\"clear:both;\"></div>\r\n        </div>\r\n    ");
            itemMarkup.DataBinding += new EventHandler(BindArticleItem);
            return itemMarkup;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void BindArticleItem(object sender, EventArgs e)
        {
            DataBoundLiteralControl itemMarkup = (DataBoundLiteralControl)sender;
            RepeaterItem item = (RepeaterItem)itemMarkup.BindingContainer;
            object titleValue = DataBinder.Eval(item.DataItem, "Title");
            string title = (titleValue == null || titleValue is DBNull)
                ? string.Empty
                : HttpUtility.HtmlEncode(Convert.ToString(titleValue, CultureInfo.CurrentCulture)) + "&nbsp;";
            string url = HttpUtility.HtmlEncode(Convert.ToString(DataBinder.Eval(item.DataItem, "Url"), CultureInfo.CurrentCulture));
            itemMarkup.SetDataBoundString(0, title);
            itemMarkup.SetDataBoundString(1, url);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual object Eval(string expression)
        {
            return DataBinder.Eval(this.Page.GetDataItem(), expression);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual string Eval(string expression, string format)
        {
            return DataBinder.Eval(this.Page.GetDataItem(), expression, format);
        }
    }
}
