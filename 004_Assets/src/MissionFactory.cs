/*
 * Converts between static object hash IDs, GUID strings and object types through the game
 * database. It also spawns a static object's visual from an entity definition.
 */
using Assets.Scripts.Engine.ExtensionMethods;
using static Assets.Scripts.Mission.Definitions.EntityData;
using static Assets.Scripts.Mission.Definitions.StaticObjectData;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using Database;
using UnityEngine;

internal static class MissionFactory
{
	public static string StaticObjectIdToGuid(int _hashID)
	{
		// The invalid hash maps straight to the invalid GUID string; other hashes start from an
		// invalid ID that the database fills by reference.
		if (_hashID == GameID.Invalid.Guid)
		{
			return GameID.Invalid.GuidString;
		}
		GameID _gameID = GameID.Invalid;
		Main.Instance.GameDB.FindGameIdFromGuidHash(_hashID, ref _gameID);
		return new ObjectType(_gameID).GameID.GuidString;
	}

	/// <summary>
	/// Returns null for a null or empty GUID, or for a GUID the database cannot find.
	/// </summary>
	public static ObjectType StaticObjectFromGuid(string _typeGuid)
	{
		if (string.IsNullOrEmpty(_typeGuid))
		{
			return null;
		}
		GameID _gameID;
		if (!Main.Instance.GameDB.TryFindGameIdFromGuid(_typeGuid, out _gameID))
		{
			return null;
		}
		return new ObjectType(_gameID);
	}

	/// <summary>
	/// Creates the entity only to read its static object game ID. It then builds the visual from
	/// the database, parents it to _targetTransform and returns its first HighlightBehaviour, which
	/// can itself be null. A null definition or a failed build returns null.
	/// </summary>
	public static HighlightBehaviour InstantiateStaticObject(IEntityDefinition _definition, Transform _targetTransform)
	{
		if (_definition == null)
		{
			return null;
		}
		StaticObject staticObject = Helpers.CreateEntity<StaticObject>(_definition.EntityType);
		staticObject.Definition.EntityDefinition = _definition;
		Database.GameID staticObjectGameID = staticObject.StaticObjectDefinition.Definition.StaticObjectGameID;
		GameObject gameObject = ItemHelper.CreateItemOrEffectFromDB(staticObjectGameID);
		if (gameObject == null)
		{
			return null;
		}
		gameObject.ParentTo(_targetTransform);
		return gameObject.GetComponentInChildren<HighlightBehaviour>();
	}
}
