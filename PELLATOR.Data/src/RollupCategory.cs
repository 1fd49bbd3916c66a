namespace PELLATOR.Data {
	using Microsoft.SharePoint.Linq;
	
	[Microsoft.SharePoint.Linq.ContentTypeAttribute(Name="Rollup Category", Id="0x0100D1E14D1480834F5081E608B4091234C7")]
	public partial class RollupCategory : Item {
	}
}
#pragma warning restore 1591
