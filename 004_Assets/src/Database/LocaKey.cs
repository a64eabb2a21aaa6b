/*
 * Holds one int localization key; entries assign Key in place while serializing.
 */
using Database;

namespace Database
{
    public class LocaKey
    {
        public LocaKey()
        {
        
        }

        public int Key { get; set; }
    }
}
