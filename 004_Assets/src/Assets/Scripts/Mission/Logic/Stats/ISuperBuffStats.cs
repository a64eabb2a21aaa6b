using Assets.Scripts.Mission.Logic.Components;

namespace Assets.Scripts.Mission.Logic.Stats
{
    /// <summary>
    ///   ISuperBuffStats is the extension package to tg\igs stat values that supports handling with super buffs.
    ///   You only want to hold one instance of any valued super buff in the list with all super buff status effects.
    ///   
    ///   The collection will look at a counter when adding/removing instances that will increment on add and decrement
    ///   on remove.  If the result of one instance is 0, the instance will be removed and db event indicator will
    ///   be triggered.  If the result of on instance is one after returning from add, a db event indicator will be sent.
    /// 
    ///   For special behaviour on super buff enter and exit events, we pass the entity pointer and stuff the bug handler needs.  
    ///   So you do not have to check any status logic on the entity later in the game.  Your buff handler is given all
    ///   the information it needs to do special stuff.  Be aware, that his buff handler might just be the bufftype field
    ///   in the context and your specialized handler for the specific bufftype.
    /// </summary>
    public interface ISuperBuffStats : IInstanceCarrier, IInstanceStatValueCollection, IEntityStats, IStatValueCollection
    {
        /// <summary>
        ///   It is possible that get-stat-operations change the result of stats because of an applied buff.
        ///   The given buff is temporarily applied to caclulate the return value.
        ///   
        ///   If _definitionId is given, this operation is masked to buffs with the given definition id.
        /// </summary>
        /// <param name="_statType"></param>
        /// <param name="_statValueCollection"></param>
        /// <param name="_definitionId"></param>
        /// <returns></returns>
        int GetBuffed_int(StatTypes.EStatType _statType, IReadonlyStatValueCollection _statValueCollection, int _definitionId = -1);

        /// <summary>
        /// Same as GetBuffed_int for float stats. -1 means no definition id mask.
        /// </summary>
        float GetBuffed_float(StatTypes.EStatType _statType, IReadonlyStatValueCollection _statValueCollection, int _definitionId = -1);

        /// <summary>
        /// Same as GetBuffed_int for bool stats. -1 means no definition id mask.
        /// </summary>
        bool GetBuffed_bool(StatTypes.EStatType _statType, IReadonlyStatValueCollection _statValueCollection, int _definitionId = -1);

        /// <summary>
        /// Same as GetBuffed_int for hiding spot flag stats, so buffs can add or remove hiding
        /// options.
        /// </summary>
        EHidingSpotFlags GetBuffed_EHidingSpotFlags(StatTypes.EStatType _statType, IReadonlyStatValueCollection _statValueCollection, int _definitionId = -1);

        /// <summary>
        ///   Adds, _buff to the SuperBuffList (given by IInstanceStatValueCollection).  If _definitionId is given, _buff
        ///   usage is masked for given definition id.
        /// </summary>
        /// <param name="_buff"></param>
        /// <param name="_definitionId"></param>
        void AddSuperBuff(IBuff _buff, int _definitionId = -1);
        
        /// <summary>
        ///   Removes _buff from the SuperBuffList (given by IInstanceStatValueCollection).  If _definitionId is given, _buff
        ///   usage is masked for given definition id.
        /// </summary>
        /// <param name="_buff"></param>
        /// <param name="_definitionId"></param>
        bool RemoveSuperBuff(IBuff _buff, int _definitionId = -1);
    }
}
