/*
 * Lists texture wrap modes; MirroredRepeat is zero, so it is the default.
 */
namespace Spine {
	public enum TextureWrap {
		MirroredRepeat, ClampToEdge, Repeat
	}
}
