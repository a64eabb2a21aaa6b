/*
 * Pushes each assigned texture to its global shader property on every Update, in edit mode as well
 * as play mode; an unassigned field is skipped, so that global keeps whatever was set before.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GlobalTextures: MonoBehaviour
{
    public Texture HighlightTexture;
    public Texture NoiseTexture;
    public Texture EagleVisionTexture;
    public Texture RasterTexture;
	  
	void Update () 
    {
        if ( HighlightTexture != null )
        {
            Shader.SetGlobalTexture( "_GridTex", HighlightTexture );
        }
        
        if ( NoiseTexture != null )
        {
            Shader.SetGlobalTexture( "_NoiseTexture", NoiseTexture );
        }

        if ( EagleVisionTexture != null )
        {         
            Shader.SetGlobalTexture( "_EagleVisionTexture", EagleVisionTexture );
        }
    	if( RasterTexture != null )
        {
    		Shader.SetGlobalTexture( "_RasterTex", RasterTexture);
    	}
	}
}
