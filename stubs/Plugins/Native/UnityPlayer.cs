// Stands in for Unity's Android player class com.unity3d.player.UnityPlayer: its current activity and UnitySendMessage, by which the Java side answers the game.
using UnityEngine;

namespace com.unity3d.player
{
	public class UnityPlayer
	{
		public static android.app.Activity currentActivity = new android.app.Activity();

		/// <summary>
		/// Calls the named method on the named game object, if that object exists.
		/// </summary>
		public static void UnitySendMessage(string gameObjectName, string methodName, string message)
		{
			GameObject target = GameObject.Find(gameObjectName);
			if (target != null)
				target.SendMessage(methodName, message);
		}
	}
}
