/*
 * First is zero and Second is one, and Finger1 is another name for First.
 */
namespace SolraDor.Messenger
{
    public enum EFingerId
    {
        First = 0,
        Second,

        Finger1 = First,
    }
}
