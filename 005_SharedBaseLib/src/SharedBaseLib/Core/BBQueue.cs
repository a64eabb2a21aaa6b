using System.Collections.Generic;

namespace SharedBaseLib.Core
{
    public class BBQueue<T> : Queue<T>
    {
    }
}
