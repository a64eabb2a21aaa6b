using UnityEngine;

namespace SharedBaseLib.Serialization
{
    /// <summary>
    /// This tells a serializer whether the pass reads or writes data.
    /// </summary>
    public enum EMode
    {
    	EMode_Read,
    	EMode_Write,
    	// The game names the two modes in several ways.
    	Read = EMode_Read, READ = EMode_Read, Reading = EMode_Read, ReadAsset = EMode_Read, Load = EMode_Read, LOAD = EMode_Read, Import = EMode_Read, Deserialize = EMode_Read,
    	Write = EMode_Write, Writing = EMode_Write, Save = EMode_Write, SAVE = EMode_Write, Serialize = EMode_Write
    }    
}
