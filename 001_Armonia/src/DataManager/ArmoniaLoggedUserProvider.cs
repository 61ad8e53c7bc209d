/*
 * Gives the application one ArmoniaLoggedUserProvider, created on the first read of Instance
 * through a private constructor.
 */
using Armonia.UI.ViewModels.Shell;

namespace Armonia.DataManager
{
	public class ArmoniaLoggedUserProvider : BaseLoggedUserProvider
	{
		private static ArmoniaLoggedUserProvider m_instance;
		public static ArmoniaLoggedUserProvider Instance
		{
			get { return m_instance ?? (m_instance = new ArmoniaLoggedUserProvider()); }
		}
		private ArmoniaLoggedUserProvider() { }
	}
}
