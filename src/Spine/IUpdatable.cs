/*
 * Gives any type a single parameterless Update call to implement.
 */
namespace Spine {
	public interface IUpdatable {
		void Update ();
	}
}
