/*
 * Texture load and unload contract per atlas page, plus texture wrap modes.
 */
namespace Spine {
	public interface TextureLoader {
		void Load (AtlasPage page, string path);
		void Unload (object texture);
	}

	public enum TextureWrap { MirroredRepeat, ClampToEdge, Repeat }
}
