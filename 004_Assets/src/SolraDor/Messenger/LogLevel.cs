/*
 * Values run from zero to two, and Verbose is another name for All, value two.
 */
namespace SolraDor.Messenger
{
    public enum LogLevel
    {
        Disabled,
        Errors,
        All,

        Verbose = All,
    }
}
