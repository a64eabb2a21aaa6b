/*
 * Collects the total cost and the current owned amount for each resource type, then reports
 * whether those costs can be paid. Callers call AddResourceAndSetCurrent once per cost entry, and
 * the Enough, Amount and Price methods read the results back. Converting the object to bool checks
 * every recorded type together.
 */
using System.Collections.Generic;
using AcierProtocol;
using SharedBaseLib.Core;

namespace Assets.Scripts.UI.Utils
{
    public class EnoughResources
    {
        #region Member Data

        private readonly BBDictionary<int, long> m_amount = new BBDictionary<int, long>();
        private readonly BBDictionary<int, long> m_price = new BBDictionary<int, long>();

        #endregion

        #region Public Methods

        public void AddResourceAndSetCurrent(Resource _resource, long _currentAmount)
        {
            // The owned amount is overwritten on each call, so the last value wins, while the
            // price adds up. For example, costs of 50 and 30 of one type with a current amount of
            // 70 give price 80 and amount 70, which is not enough.
            m_amount[(int)_resource.type] = _currentAmount;

            if (m_price.ContainsKey((int)_resource.type))
                m_price[(int)_resource.type] += _resource.amount;
            else
                m_price[(int)_resource.type] = _resource.amount;
        }

        public bool Enough(EResourceType _type)
        {
            return (Amount(_type) - Price(_type)) >= 0;
        }

        public long Amount(EResourceType _type)
        {
            long amount;
            m_amount.TryGetValue((int) _type, out amount);

            return amount;
        }

        public long Price(EResourceType _type)
        {
            long price;
            m_price.TryGetValue((int)_type, out price);

            return price;
        }

        #endregion

        #region Operators
        public static implicit operator bool(EnoughResources _obj)
        {
            // Each call writes the same key into both dictionaries, so walking m_amount checks
            // every priced type. An object with nothing added converts to true.
            foreach (KeyValuePair<int, long> amount in _obj.m_amount)
            {
                if (!_obj.Enough((EResourceType) amount.Key))
                    return false;
            }

            return true;
        }
        #endregion
    }
}
