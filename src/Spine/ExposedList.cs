/*
 * Update contracts: constraints add an Order to the plain Update call.
 */
namespace Spine {
	public interface IConstraint : IUpdatable {
		int Order { get; }
	}

	public interface IUpdatable {
		void Update ();
	}
}
