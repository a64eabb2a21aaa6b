/*
 * Parameter value kinds, numbered from zero for Bool to four for Color.
 */
namespace GenericUnityParameter
{
    public enum DataType
    {
        Bool,

        Int,

        Float,

        Vector4,

        Color
    }
}
