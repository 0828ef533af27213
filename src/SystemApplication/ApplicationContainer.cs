using System.Collections;
using Agilent.SA.InstInterfaces;

namespace Agilent.SA.SystemApplication
{
	/// <summary>
	/// Holds the licensed applications that the instrument can run.
	/// </summary>
	public class ApplicationContainer : IApplicationContainer
	{
		/// <param name="catalog">The application finder's licensed applications.</param>
		public ApplicationContainer(Hashtable catalog)
		{
			Catalog = catalog;
		}

		public Hashtable Catalog { get; private set; }
	}
}
