using UnityEngine;

namespace SharedBaseLib.Serialization
{
    /// <summary>
    /// This tells a serializer whether the pass reads or writes data.
    /// </summary>
    public enum EMode
    {
    	EMode_Read,
    	EMode_Write
    }    
}
