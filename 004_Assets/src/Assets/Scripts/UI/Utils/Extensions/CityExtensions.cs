/*
 * Static class whose only member is a nested city identifier enum, numbered from zero in
 * declaration order, so Rome is 0 and ACMG is 7.
 */
namespace Assets.Scripts.UI.Utils.Extensions
{
    public static class CityExtensions
    {
        /// <summary>
        /// Used mainly for MCD.
        /// </summary>
        public enum CityIdentifier
        {
            Rome,
            Firenze,
            Monteriggioni,
            Venice,
            Montreal,
            Forli,
            ACMS,
            ACMG
        }
    }
}
