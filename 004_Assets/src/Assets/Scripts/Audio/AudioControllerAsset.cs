/*
 * Stores a serialized GUID string and resolves it to a GameID through the game database on the
 * first read of GameId.
 */
using UnityEngine;

namespace Assets.Scripts.Audio
{
	public class AudioControllerAsset : ScriptableObject
	{
		[SerializeField]
		private string m_guidString = null;

		private global::Database.GameID m_gameId = global::Database.GameID.Invalid;
		public global::Database.GameID GameId
		{
			get
			{
				if (!global::Database.GameID.IsValid(m_gameId) && !string.IsNullOrEmpty(m_guidString))
				{
					global::Database.GameDB GameDb = Main.SafeGameDb;
					m_gameId = GameDb.FindGameIdFromGuid(m_guidString);
					// Clearing the string stops repeated lookups: even an invalid result is
					// returned on later reads without a retry.
					m_guidString = string.Empty;
				}
				return m_gameId;
			}
		}
	}
}
