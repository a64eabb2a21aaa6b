namespace Assets.Scripts.Mission.Logic.Stats
{
    /// <summary>
    ///   A IStatCollectionValue is an interface holding
    ///   a list of values that needs to implement some logic.
    ///   
    ///   Runtime collections are implemented as deep-cloned instance of the source collection.
    /// </summary>
    public interface IStatCollectionValue : IReadonlyStatCollectionValue, IReadonlyStatValueBase, IStatValueBase
    {
        /// <summary>
        ///   Clears the collection.
        /// </summary>
        /// <returns></returns>
        void Clear();

        /// <summary>
        ///   Adds _value to the collection.
        /// </summary>
        /// <param name="_value"></param>
        /// <returns></returns>
        IStatCollectionValue Add_int(int _value);
        /// <summary>
        /// The same add rule applies to every typed variant. Each returns the collection, so calls
        /// can be chained.
        /// </summary>
        IStatCollectionValue Add_float(float _value);
        IStatCollectionValue Add_bool(bool _value);
        IStatCollectionValue Add_string(string _value);

        /// <summary>
        ///   Removes _value from the collection.  _value needs to be the exact same instance (reference!) of a stored object.
        /// </summary>
        /// <param name="_value"></param>
        /// <returns></returns>
        IStatCollectionValue Remove_int(int _values);
        /// <summary>
        /// The removal rule in the summary above applies to every typed variant.
        /// </summary>
        IStatCollectionValue Remove_float(float _value);
        IStatCollectionValue Remove_bool(bool _value);
        IStatCollectionValue Remove_string(string _value);

        /// <summary>
        ///   Sets _value to given index in the collection.
        ///   _idx must exist!!
        /// </summary>
        /// <param name="_value"></param>
        /// <param name="_idx"></param>
        /// <returns></returns>
        IStatCollectionValue Set_int(int _values, int _idx);
        /// <summary>
        /// The index must already exist for every typed Set variant, unlike
        /// IScalableStatCollectionValue.SetLevelIncrement, which resizes.
        /// </summary>
        IStatCollectionValue Set_float(float _value, int _idx);
        IStatCollectionValue Set_bool(bool _value, int _idx);
        IStatCollectionValue Set_string(string _value, int _idx);
    }
}
