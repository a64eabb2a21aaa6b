/*
 * Plain data holders for texture drawing settings. Clear resets every field, so the shared static
 * instances can be refilled and reused; the subclass adds two frame textures.
 */
using UnityEngine;

namespace Assets.Scripts.UI.NGUI_Extensions.Model
{
	public class TextureModel
	{
		public static TextureModel s_textureModel = new TextureModel();

		public Color[] Colors;

		public Texture MainTexture;
		public Texture MaskingTexture;
		public Texture ForegroundTexture;
		public Texture ThemeTexture;
		public bool HideBackground;
		public float Desaturation;

		public Vector2 OrgSize;
		public Vector2 OffsetPos;
		public Vector4? UvCoord;

		public virtual void Clear() 
		{
			Colors = null;
			MainTexture = null;
			MaskingTexture = null;
			ForegroundTexture = null;
			ThemeTexture = null;
			HideBackground = false;
			Desaturation = 0f;

			OrgSize = Vector2.zero;
			OffsetPos = Vector2.zero;
			UvCoord = null;
		}

	}

	public class HeroicTextureModel : TextureModel
	{

		public static HeroicTextureModel s_heroicTextureModel = new HeroicTextureModel();
		
		public Texture HeroicFrameTexture;
		public Texture HeroicFrameStencilTexture;
		
		/// <summary>
		/// Calls base.Clear first so the inherited fields are reset too.
		/// </summary>
		public override void Clear() 
		{
			base.Clear();
			HeroicFrameTexture = null;
			HeroicFrameStencilTexture = null;
		}
		
	}
			
}
