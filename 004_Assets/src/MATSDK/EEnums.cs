/*
 * Two zero-based enums: one for ad target gender and one for banner screen position.
 */
namespace MATSDK
{
    public enum MATAdGender
    {
        UNKNOWN,
        MALE,
        FEMALE,
    }

    public enum MATBannerPosition
    {
        BOTTOM_CENTER,
        TOP_CENTER
    }
}
