// Stands in for RetinaPro for NGUI's atlas controller: no atlases are swapped here, so there is no shared instance.
public class retinaProAtlasController
{
	public static retinaProAtlasController sharedInstance;

	public void refreshAll()
	{
	}
}
