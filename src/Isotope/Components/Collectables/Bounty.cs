/*
 * Bounty is a Gold pickup that adds nothing of its own.
 */
namespace Isotope.Components.Collectables
{
	public class Bounty : Gold
	{

	}
}
