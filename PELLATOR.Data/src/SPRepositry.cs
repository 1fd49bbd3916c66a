namespace PELLATOR.Data {
	using System.Collections.Generic;
	using System.Linq;
	
	public static class SPRepositry {
		
		/// <summary>
		/// The articles in the Pages library of the current request's web.
		/// </summary>
		public static IEnumerable<Article> GetAllArticles() {
			using (var dc = new RollupEntitiesDataContext()) return dc.Articles.ToList();
		}
	}
}
