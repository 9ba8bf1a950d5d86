/*
 * Lists the four blend modes; normal is zero, so the default.
 */
namespace Spine {
	public enum BlendMode {
		normal, additive, multiply, screen
	}
}
