/*
 * Exposes as IPresentation a UI type fixed at construction; the private setter keeps it unchanged
 * afterward.
 */
using Agilent.SA.InstInterfaces;

namespace Agilent.Sa.SystemBase
{
	public class XPresentation : IPresentation
	{
		public XPresentation(UiType presentationType)
		{
			CurrentPresentation = presentationType;
		}

		#region IPresentation Members

		public UiType CurrentPresentation { get; private set; }

		#endregion
	}
}
