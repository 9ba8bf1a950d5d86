/*
 * Lists texture pixel formats; Alpha is zero and therefore the default.
 */
namespace Spine {
	public enum Format {
		Alpha, Intensity, LuminanceAlpha, RGB565, RGBA4444, RGB888, RGBA8888
	}
}
