/*
 * Queries and combines resource amounts held in loot templates, Resources containers and
 * resource-from-template arrays, and fills StringMapper parameters with per-type amounts for
 * localized text. Amount lookups return 0 when a type is absent. Join and Intersect build new
 * Resources without touching their inputs' entries, while Subtract edits its target in place.
 * ComputeReviveOptions applies Intersect to the global revive costs from the template manager.
 */
using SolraDor.Utils;
using System;
using AcierProtocol;
using Assets.Scripts.UI.Localization;

namespace Assets.Scripts.UI.Utils.Extensions
{
    public static class ResourcesExtension
    {
        public static Resource GetResourceByType(this LootTemplate[] _lootTemplates, EResourceType _type)
        {
            Resource resource = null;
            // The callback overwrites resource on every match, so when several templates share the
            // type the last one visited is returned; only minResource is considered.
            ItemExtensions.DoForResourceTemplates(_lootTemplates, delegate(LootTemplate.ResourceTemplate _template)
            {
                if (_template.minResource.type == _type)
                {
                    resource = _template.minResource;
                }
            });
            return resource;
        }

        public static long GetResourceAmountByType(this LootTemplate[] _lootTemplates, EResourceType _type)
        {
            Resource resourceByType = _lootTemplates.GetResourceByType(_type);
            if (resourceByType != null)
            {
                return resourceByType.amount;
            }
            return 0L;
        }

        public static long GetTotalResourceAmount(this LootTemplate[] _lootTemplates)
        {
            long totalCount = 0L;
            // Adds the minResource.amount of each resource template passed to the callback,
            // whatever its type.
            ItemExtensions.DoForResourceTemplates(_lootTemplates, delegate(LootTemplate.ResourceTemplate _template)
            {
                totalCount += _template.minResource.amount;
            });
            return totalCount;
        }

        public static void FillResourceStringBuilder(this LootTemplate[] _lootTemplates, ref StringMapper _stringMapper, string _sufix)
        {
            // Walks every integer value from HardCurrency to SoftCurrency inclusive and adds one
            // parameter per type, even when its amount is 0; for example, a _sufix of "reward"
            // gives the key "HardCurrency_reward".
            for (EResourceType eResourceType = EResourceType.HardCurrency; eResourceType <= EResourceType.SoftCurrency; eResourceType++)
            {
                long resourceAmountByType = _lootTemplates.GetResourceAmountByType(eResourceType);
                _stringMapper.Add(string.Format("{0}_{1}", eResourceType, _sufix), resourceAmountByType);
            }
        }

        public static string GetResourceLocaName(this Resource _resource)
        {
            ResourceDescription result;
            // Uses the description's InfoHeadingId as the name; an unknown type gives an empty
            // string.
            if (SolraDor.Utils.Singleton<UIDataMapper>.Instance.ResourceDescriptions.TryGetValue((int)_resource.type, out result))
            {
                return LocalizationManager.Instance.Get(result.InfoHeadingId);
            }
            return string.Empty;
        }

        public static Resource GetResourceByType(this Resources _resources, EResourceType _type)
        {
            if (_resources != null)
            {
                // Returns the first entry of the type; a null container gives null.
                for (int i = 0; i < _resources.resources.Length; i++)
                {
                    Resource resource = _resources.resources[i];
                    if (resource.type == _type)
                    {
                        return resource;
                    }
                }
            }
            return null;
        }

        public static long GetResourceAmountByType(this Resources _resources, EResourceType _type)
        {
            Resource resourceByType = _resources.GetResourceByType(_type);
            if (resourceByType != null)
            {
                return resourceByType.amount;
            }
            return 0L;
        }

        public static long GetResourceAmountByType(this ResourceFromTemplate[] _resources, EResourceType _type)
        {
            long total = 0L;
            if (_resources != null)
            {
                // Unlike the Resources overload, this sums every matching entry: two entries of
                // the type holding 5 and 3 give 8, and a null array gives 0.
                for (int i = 0; i < _resources.Length; i++)
                {
                    Resource resource = _resources[i].resource;
                    if (resource.type == _type)
                    {
                        total += resource.amount;
                    }
                }
            }
            return total;
        }

        public static long GetTotalResourceAmount(this Resources _resources)
        {
            long total = 0L;
            // Sums all entries regardless of type.
            for (int i = 0; i < _resources.resources.Length; i++)
            {
                total += _resources.resources[i].amount;
            }
            return total;
        }

        public static void FillResourceStringBuilder(this Resources _resources, ref StringMapper _stringMapper, string _sufix)
        {
            // Uses the same key scheme as the loot template overload, reading amounts from the
            // Resources entries.
            for (EResourceType eResourceType = EResourceType.HardCurrency; eResourceType <= EResourceType.SoftCurrency; eResourceType++)
            {
                long resourceAmountByType = _resources.GetResourceAmountByType(eResourceType);
                _stringMapper.Add(string.Format("{0}_{1}", eResourceType, _sufix), resourceAmountByType);
            }
        }

        public static Resource Find(this Resources _resources, EResourceType _type)
        {
            for (int i = 0; i < _resources.resources.Length; i++)
            {
                if (_resources.resources[i].type == _type)
                {
                    return _resources.resources[i];
                }
            }
            return null;
        }

        public static Resources Join(this Resources _left, Resources _right)
        {
            // Left entries are copied into new Resource objects, so adding right amounts never
            // changes _left.
            Resources resources = new Resources();
            for (int i = 0; i < _left.resources.Length; i++)
            {
                Resource resource = _left.resources[i];
                resources.resources = resources.resources.Add(new Resource
                {
                    type = resource.type,
                    amount = resource.amount
                });
            }
            for (int j = 0; j < _right.resources.Length; j++)
            {
                Resource rightResource = _right.resources[j];
                // A type already present gets the right amount added to its first entry; for
                // example, left HardCurrency 10 and right HardCurrency 5 give one HardCurrency
                // entry of 15. A type found only on the right gets a new entry that starts at 0
                // before the addition.
                Resource joinedResource = resources.Find(rightResource.type);
                if (joinedResource == null)
                {
                    joinedResource = new Resource
                    {
                        type = rightResource.type
                    };
                    resources.resources = resources.resources.Add(joinedResource);
                }
                joinedResource.amount += rightResource.amount;
            }
            return resources;
        }

        public static Resources Intersect(this Resources _left, Resources _right)
        {
            Resources result = new Resources();
            for (int i = 0; i < _left.resources.Length; i++)
            {
                Resource resource = _left.resources[i];
                Resource rightResource = _right.Find(resource.type);
                // Keeps a type only when the right side asks for no more than the left holds, and
                // records the right side's amount: left 10 with right 5 yields 5, while left 3
                // with right 5 yields nothing.
                if (rightResource != null && rightResource.amount <= resource.amount)
                {
                    result.resources = result.resources.Add(new Resource
                    {
                        type = rightResource.type,
                        amount = rightResource.amount
                    });
                }
            }
            return result;
        }

        public static void Subtract(this Resources _resources, Resources _costs, EResourceType _type)
        {
            Resource resource = _resources.Find(_type);
            Resource cost = _costs.Find(_type);
            // Deducts the cost of one type in place; an entry that drops to 0 or below is removed
            // from the array by reference.
            resource.amount -= cost.amount;
            if (resource.amount <= 0L)
            {
                _resources.resources = Array.FindAll(_resources.resources, (Resource x) => x != resource);
            }
        }

        public static Resources ComputeReviveOptions(this Resources _resources)
        {
            // The result lists the revive costs that can be paid from _resources, carrying the
            // cost amounts rather than the held amounts.
            Resources reviveCosts = Singleton<Assets.Scripts.UI.State.StateManager>.Instance.TemplateManager.Globals.reviveCosts;
            return _resources.Intersect(reviveCosts);
        }
    }
}
