/*
 * Path constraint modes for position, spacing and rotation, in declared order.
 */
namespace Spine {
	public enum PositionMode { Fixed, Percent }
	public enum SpacingMode { Length, Fixed, Percent }
	public enum RotateMode { Tangent, Chain, ChainScale }
}
