/*
 * Maps minimap icon types to atlas sprite names and drawing depths, and applies both to a
 * UISprite. The lookup table is built once from the enum's values in the static constructor.
 */
using System;
using AcierProtocol;
using SharedBaseLib.Core;

namespace Assets.Scripts.UI.Ingame.MiniMap
{
    public class UIMiniMapUtil
    {
        static BBDictionary<int, string> s_minimap_icon_names;
        static UIMiniMapUtil()
        {
            Array types = Enum.GetValues( typeof(EMapIconType) );
            s_minimap_icon_names = new BBDictionary<int, string>( types.Length - 1 );
            for( int i = 0; i < types.Length; ++i )
            {
                EMapIconType type = (EMapIconType)types.GetValue(i);
                // Negative enum values get no entry in the name table.
                if( (int)type < 0 )
                {
                    continue;
                }
                string typeString = type.ToString();
                typeString = typeString.Replace( "_EMapIconType", string.Empty );
                // Example: Player_EMapIconType becomes "icon_minimap_player".
                s_minimap_icon_names.Add( (int)type, "icon_minimap_" + typeString.ToLower() );
            }
        }

	    public static int GetDepthFromMapIconType( EMapIconType _type, bool _isObjective, bool _isPlayerCharacter )
	    {
		    // Objectives draw at 3 and other icons at 2. The player's own character is raised to
		    // 4, and Escape is always 1, below everything else.
		    int depth = _isObjective ? 3 : 2;
		    switch( _type )
		    {
		    case EMapIconType.Player_EMapIconType:	depth = _isPlayerCharacter ? 4 : depth; break;
		    case EMapIconType.Escape_EMapIconType:	depth = 1; break;
		    }
		    return depth;
	    }

	    public static void SetSpriteByMapIconType( EMapIconType _type, UISprite _sprite, bool _isObjective, bool _isPlayerCharacter )
	    {
		    // A null sprite or the Invalid type leaves the sprite unchanged.
		    if( _sprite == null || _type == EMapIconType.Invalid_EMapIconType )
		    {
			    return;
		    }
		    string atlasUri = s_minimap_icon_names[(int)_type];
		    UISpriteData spriteData = _sprite.atlas.GetSprite( atlasUri );
		    // If the atlas lacks the sprite, the current sprite name is kept, but depth and
		    // pixel-perfect size are still applied.
		    if( spriteData != null )
		    {
			    _sprite.spriteName = atlasUri;
		    }
		    _sprite.depth = _sprite.depth = GetDepthFromMapIconType( _type, _isObjective, _isPlayerCharacter );
		    _sprite.MakePixelPerfect();
	    }
    }
}
