/*
 * Spine blend modes: normal, additive, multiply and screen, lowercase as declared.
 */
namespace Spine {
	public enum BlendMode { normal, additive, multiply, screen }
}
