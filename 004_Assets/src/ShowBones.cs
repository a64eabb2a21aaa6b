/*
 * Draws this object's hierarchy depth-first on each Update, in edit mode too. For each child it
 * draws a white line over the middle 80% of the parent-to-child segment, from 10% to 90% of the
 * way. It also draws red, green and blue 0.05-unit lines along the child's rotated x, y and z
 * axes. Each line lasts one frame and ignores depth.
 */
using UnityEngine;
[ExecuteInEditMode]
public class ShowBones : MonoBehaviour
{
		void
	drawbone( Transform t )
	{
			foreach( Transform child in t )
			{
					const float length = 0.05f;
					Vector3 diff = new Vector3( length, 	0.0f, 		0.0f );
					Vector3 diff2 = new Vector3( 0.0f, 		length, 	0.0f );
					Vector3 diff3 = new Vector3( 0.0f, 		0.0f, 		length );

					diff = child.rotation * diff;
					diff2 = child.rotation * diff2;
					diff3 = child.rotation * diff3;


					Debug.DrawLine(	t.position * 0.1f + child.position * 0.9f, 			                            t.position * 0.9f + child.position * 0.1f,	Color.white,	0, false );
					Debug.DrawLine(	child.position, 			                            child.position + diff, 		                                Color.red,		0, false );
					Debug.DrawLine(	child.position, 	                                    child.position + diff2, 		                            Color.green,	0, false );
					Debug.DrawLine(	child.position, 	                                    child.position + diff3, 		                            Color.blue,		0, false );
				
					drawbone(child);
			}
	}

	void
	Update( )
	{
			drawbone( transform );
	}
}
