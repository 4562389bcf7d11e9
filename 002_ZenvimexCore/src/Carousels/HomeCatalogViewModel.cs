/*
 * Catalog view model using the home breadcrumb and home XML source.
 */
using Phoenix.Core;

namespace Zenvimex.Core.Carousels
{
	public class HomeCatalogViewModel: BaseCatalogViewModel
	{
		public HomeCatalogViewModel():base(ZenvimexAppCopy.HOME_BREADCRUMB, new HomeXMLDataSource())
		{
		}
	}
}
