/*
 * Adds a Valid check to GameID: true for any value other than GameID.Invalid.
 */
using Database;

namespace Assets.Scripts.UI.Utils.Extensions
{
    public static class DatabaseExtensions
    {
        #region Public Methods

        public static bool Valid(this GameID _id)
        {
            return _id != GameID.Invalid;
        }

        #endregion Public Methods
    }
}
