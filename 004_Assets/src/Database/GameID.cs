using System;

namespace Database
{
    /// <summary>
    /// Unique db identifier for each db entry.
    /// </summary>
    public class GameID
    {
        /// <summary>
        /// Kept as a field so ComputeGuidHash compares against one string instead of formatting
        /// Guid.Empty on every call.
        /// </summary>
        private static readonly string s_emptyGuid = System.Guid.Empty.ToString();

        /// <summary>
        /// Initializes a new instance of the GameID class.
        /// </summary>
        /// <param name="_guid">The guid of this entry.</param>
        /// <param name="_parent">The parent entry.</param>
        public GameID(string _guid, DBEntry _parent)
        {
            // Null, empty and the empty-guid string all give a hash of 0, which is
            // the same Guid as Invalid.
            Guid = GameID.ComputeGuidHash(ref _guid);
            GuidString = _guid;
            ParentDBEntry = _parent;
        }

        /// <summary>
        /// Initializes a new instance of the GameID class.
        /// </summary>
        /// <param name="_default">The default gameid.</param>
        /// <param name="_parent">The parent entry.</param>
        public GameID(GameID _default, DBEntry _parent)
        {
            Guid = _default.Guid;
            GuidString = _default.GuidString;
            ParentDBEntry = _parent;
        }

        /// <summary>
        /// Initializes a new instance of the GameID class.
        /// Only GameDB should use this.
        /// </summary>
        /// <param name="_guid">The guid of this entry.</param>
        private GameID(string _guid)
        {
            Guid = ComputeGuidHash(ref _guid);
            GuidString = _guid;
        }

        /// <summary>
        /// Initializes a new instance of the GameID class.
        /// Only GameDB should use this.
        /// </summary>
        /// <param name="_guidHash">The hash of the guid.</param>
        private GameID(int _guidHash)
        {
            Guid = _guidHash;
        }

        /// <summary>
        /// Built from the empty-guid string, so its Guid is 0. Any GameID whose hash is 0 compares
        /// equal to it.
        /// </summary>
        public static readonly GameID Invalid = new GameID(s_emptyGuid);

        /// <summary>
        /// Gets the hash for GuidString. Useful for faster comparisons.
        /// </summary>
        public int Guid { get; private set; }

        /// <summary>
        /// Determines whether a gameid is valid.
        /// </summary>
        /// <param name="_id">The gameid to validate.</param>
        /// <returns>True if the gameid is valid, false otherwise.</returns>
        public static bool IsValid(GameID _id)
        {
            if(object.ReferenceEquals(_id, null))
            {
                return false; //Shame on you.
            }

            // Compares by hash, so any id with Guid 0 counts as invalid, not only this exact
            // instance.
            return !_id.Equals(GameID.Invalid);
        }

        /// <summary>
        /// Returns a new Dummy GameID for writing ClientDBs.
        /// </summary>
        /// <returns>New Dummy GameID</returns>
        internal static GameID CreateDummy(string _guid)
        {
            return new GameID(_guid);
        }

        /// <summary>
        /// Returns a new Dummy GameID for writing ClientDBs.
        /// </summary>
        /// <returns>New Dummy GameID</returns>
        internal static GameID CreateDummy(int _guidHash)
        {
            return new GameID(_guidHash);
        }

        #region Filesys And Client Sync

        /// <summary>
        /// Gets the DBEntry object this GameID is associated with.
        /// </summary>
        public DBEntry ParentDBEntry { get; private set; }

        /// <summary>
        /// Gets the guid string
        /// </summary>
        /// <remarks>Only GameDBs read and write this guid string</remarks>
        public string GuidString {get; private set;}

#endregion

        #region Overrides

        /// <summary>
        /// Gets string version of unique id.
        /// </summary>
        /// <returns>The string version of the guid for use in debug.</returns>
        public override string ToString()
        {
            // Prints the hash in hex, e.g. a hash of 255 prints "GameID Hash: FF". The guid text
            // is not shown.
            return string.Format("GameID Hash: {0:X}", this.Guid);
        }

        public bool Equals(GameID _other)
        {
            return this.Guid == _other.Guid;
        }

        public override bool Equals(object _obj)
        {
            if (object.ReferenceEquals(null, _obj))
            {
                return false;
            }
            return _obj is GameID && this.Equals((GameID)_obj);
        }

        public override int GetHashCode()
        {
            // Returns the hash itself, so dictionary keys agree with Equals, which also compares
            // only Guid.
            return this.Guid;
        }

        public int CompareTo(GameID _gameID)
        {
            // Compares explicitly rather than returning a difference, which could overflow for
            // hashes of opposite sign such as int.MinValue and 1.
            if (this.Guid < _gameID.Guid)
            {
                return -1;
            }

            return Guid > _gameID.Guid ? 1 : 0;
        }

        public static int ComputeGuidHash(ref string _guid)
        {
            // The argument is only read here. The ref does not change the caller's string.
            if (string.IsNullOrEmpty(_guid) || _guid == s_emptyGuid)
            {
                return 0;
            }

            return Assets.Scripts.Engine.Helpers.GetBbHashCode(_guid);
        }
        #endregion

        #region Operators

        public static bool operator ==(GameID _left, GameID _right)
        {
            // The same reference, including two nulls, is equal before either side is
            // dereferenced.
            if (object.ReferenceEquals(_left, _right))
            {
                return true;
            }
            
            if (object.ReferenceEquals(_left, null))
            {
                return false;
            }
            if (object.ReferenceEquals(_right, null))
            {
                return false;
            }

            return _left.Guid == _right.Guid;
        }

        public static bool operator !=(GameID _left, GameID _right)
        {
            return !(_left == _right);
        }

        #endregion
    }
}
