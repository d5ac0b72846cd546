/*
 * Control builder adding nothing to ControlBuilder besides an empty constructor.
 */
using System.Web.UI;
namespace Infragistics.WebUI.UltraWebNavigator
{
	public class NavControlBuilder : ControlBuilder
	{
		public NavControlBuilder()
		{
		}
	}
}
