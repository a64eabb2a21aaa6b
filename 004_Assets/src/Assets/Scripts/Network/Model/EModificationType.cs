/*
 * Names the modification types as an enum whose members take implicit values from zero upward in
 * declaration order, so inserting or reordering a member changes the number of every member after
 * it.
 */
namespace Assets.Scripts.Network.Model
{
    public enum EModificationType
    {
        /// <summary>
        /// Nothing is zero, so it is also the value of any unassigned field of this type.
        /// </summary>
        Nothing,
        Fine,
        Polished,
        Balanced,
        Tapered,
        Baselic,
        Augsburger,
        Chartreuse,
        Fiorentine,
        Roman,
        Tempered,
        Gleaming,
        Colognian,
        Milanese,
        Ottoman,
        Burgundian,
        Insbrucker,
        Missaglian,
        Persian,
        Solid,
        Sharpened,
        Resplendent,
        Keen,
        Helmschmieder,
        Royal,
        Landshutter,
        Nuremberger,
        Passau,
        Flandrian,
        Superiour,
        Poisoned,
        Exquisite,
        Masterpiece,
        Jagged,
        Venetian
    }
}
