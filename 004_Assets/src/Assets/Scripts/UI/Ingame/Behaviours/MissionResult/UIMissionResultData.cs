/*
 * Collects what a mission result screen shows: challenge counts from mission goals and the mission
 * result, plus experience, soft and heroic currency and items split into main, challenge and extra
 * parts. The constructor reads goals and mission type from singletons and computes once without
 * reward data, leaving currencies at zero and item arrays empty. SetMissionRewardData stores the
 * reward and recomputes everything.
 */
using AcierProtocol;
using SharedBaseLib.System;
using System.Linq;
using SolraDor.Utils;

namespace Assets.Scripts.UI.Ingame.Behaviours.MissionResult
{
    public class UIMissionResultData
    {
        private MissionReward m_missionRewardData = null;

        private InventoryElement[] m_challengeInventoryElements = null;
        private InventoryElement[] m_extraInventoryElements     = null;
        

        public UIMissionResultData()
        {
            MissionGoals = Assets.Scripts.Mission.Mission.MissionMetaDataManager.Instance.MissionGoals;
            BaseType     = Singleton<Scripts.Mission.MissionManager>.Instance.MissionMain.Data.MissionKind;
            ObjectiveType = Singleton<Scripts.Mission.MissionManager>.Instance.MissionMain.Data.ObjectiveType;
            Update();
        }

        public bool HasValidRewardData
        {
            get
            {
                return m_missionRewardData != null;
            }
        }

        public EMissionKind BaseType { get; private set; }

        public EObjectiveType ObjectiveType { get; private set; }

        public int ChallengesCompleted { get; private set; }

        /// <summary>
        /// Reads the reward without a null check, as do ChallengeLoots, SkillPoints and
        /// HasResources, so check HasValidRewardData first.
        /// </summary>
        public InventoryElement[] Elements
        {
            get
            {
                return m_missionRewardData.elements;
            }
        }

        public MissionGoalLoot[] ChallengeLoots
        {
            get
            {
                return m_missionRewardData.challengeLoots;
            }
        }

        public LoadoutScreen.UIMissionGoals MissionGoals { get; private set; }

        /// <summary>
        /// Setting null is accepted and recomputes as the constructor does.
        /// </summary>
        public void SetMissionRewardData(MissionReward _value)
        {
            m_missionRewardData = _value;
            Update();
        }

        public int NumberOfChallenges { get; private set; }

        public int SkillPoints
        {
            get
            {
                return m_missionRewardData.skillPoints;
            }
        }

        public int SoftCurrencyMain { get; private set; }
        public int SoftCurrencyChallenge { get; private set; }
        public int SoftCurrencyExtra { get; private set; }

        public int HeroicCurrencyMain { get; private set; }
        public int HeroicCurrencyChallenge { get; private set; }
        public int HeroicCurrencyExtra { get; private set; }

        public int ExpMain { get; private set; }
        public int ExpChallenge { get; private set; }

        public bool HasResources()
        {
            return m_missionRewardData.resources != null;
        }

        public InventoryElement[] GetChallengeItems()
        {
            return m_challengeInventoryElements;
        }
        
        public InventoryElement[] GetExtraItems()
        {
            return m_extraInventoryElements;
        }

        /// <summary>
        /// Counts visible challenges and how many appear in the succeeded list by id. Every
        /// matching entry counts, so an id listed twice counts twice. Example: visible goals A, B,
        /// C and succeeded ids A, C, H give 3 challenges and 2 completed. Both stay 0 when the
        /// mission manager is unavailable.
        /// </summary>
        public void UpdateChallengeData()
        {
            NumberOfChallenges = 0;
            ChallengesCompleted = 0;

            if (!Singleton<Scripts.Mission.MissionManager>.IsAvailable)
            {
                return;
            }
            var challenges = MissionGoals.Challenges.Where(x => !x.Hidden).ToList();
            var succeededChallenges = LogicMain.MissionResult.SucceededChallenges;
            
            NumberOfChallenges = challenges.Count;
            for (int i = 0; i < challenges.Count; i++)
            {
                var challenge = challenges[i];
                for (int j = 0; j < succeededChallenges.Count; j++)
                {
                    if (challenge.Id == succeededChallenges[j])
                    {
                        ChallengesCompleted++;
                    }
                }
            }
        }

        private void Update()
        {
            // Order matters: the reset is needed because several totals use +=. Currency rewards
            // run before item rewards because UpdateCurrencyRewards assigns the extra totals
            // outright, which would discard hidden-goal amounts added earlier.
            ResetCurrencyRewards();
            UpdateChallengeData();
            UpdateCurrencyRewards();
            UpdateChallengeItemRewards();
        }

        private void UpdateChallengeItemRewards()
        {
            // Empty arrays rather than null mean GetChallengeItems and GetExtraItems always return
            // an array once constructed.
            m_challengeInventoryElements = new InventoryElement[0];
            m_extraInventoryElements = new InventoryElement[0];
            if (m_missionRewardData != null)
            {
                for (int i = 0; i < m_missionRewardData.challengeLoots.Length; i++)
                {
                    var goalLoot = m_missionRewardData.challengeLoots[i];
                    // Loot is matched to a goal by id, and loot whose goal is not found is
                    // skipped. Only soft and social currency are counted, social as heroic; other
                    // resource types are ignored.
                    var correspondingGoal = Scripts.Mission.Mission.MissionMetaDataManager.Instance.MissionGoals.Challenges.Where(x => x.Id == goalLoot.missionGoalId).FirstOrDefault(x => x.Id == goalLoot.missionGoalId);
                    //hidden goals add the to end rewards
                    if (correspondingGoal != null)
                    {
                        if (correspondingGoal.Hidden)
                        {
                            // AddRange's result is assigned back, replacing the field with the
                            // combined array.
                            m_extraInventoryElements = m_extraInventoryElements.AddRange(goalLoot.elements.elements);
                            for (int j = 0; j < goalLoot.resources.Length; j++)
                            {
                                if (goalLoot.resources[j].resource.type == EResourceType.SoftCurrency)
                                {
                                    SoftCurrencyExtra += (int)goalLoot.resources[j].resource.amount;
                                }
                                else if(goalLoot.resources[j].resource.type == EResourceType.SocialCurrency)
                                {
                                    HeroicCurrencyExtra += (int)goalLoot.resources[j].resource.amount;
                                }
                            }
                        }
                        else
                        {
                            m_challengeInventoryElements = m_challengeInventoryElements.AddRange(goalLoot.elements.elements);
                            for (int j = 0; j < goalLoot.resources.Length; j++)
                            {
                                if (goalLoot.resources[j].resource.type == EResourceType.SoftCurrency)
                                {
                                    SoftCurrencyChallenge += (int)goalLoot.resources[j].resource.amount;
                                }
                                else if(goalLoot.resources[j].resource.type == EResourceType.SocialCurrency)
                                {
                                    HeroicCurrencyChallenge += (int)goalLoot.resources[j].resource.amount;
                                }
                            }
                        }
                    }
                }
            }
        }
        
        private void UpdateCurrencyRewards()
        {
            if (m_missionRewardData == null)
            {
                return;
            }
            
            // Each challenge share is the final total minus the parts known without challenges.
            // Example: xpWithoutChallenge 100 and finalXp 150 give ExpMain 100 and ExpChallenge
            // 50. Pickpocketing 20 plus hireling 10 soft currency gives extra 30, so
            // scWithoutChallenge 200 leaves main 170.
            ExpMain = (int)m_missionRewardData.xpWithoutChallenge;
            ExpChallenge += (int)(m_missionRewardData.finalXp - ExpMain);
            
            SoftCurrencyExtra = (int)m_missionRewardData.scFromPickpocketing + (int)m_missionRewardData.scFromHireling;
            SoftCurrencyMain = (int)m_missionRewardData.scWithoutChallenge - SoftCurrencyExtra;

            HeroicCurrencyExtra = (int)m_missionRewardData.htFromPickpocketing + (int)m_missionRewardData.htFromHireling;
            HeroicCurrencyMain = (int)m_missionRewardData.htWithoutChallenge - HeroicCurrencyExtra;

            //Adding additional resources
            for (int i = 0; m_missionRewardData.resources != null && i < m_missionRewardData.resources.Length; i++)
            {
                Resource resource = m_missionRewardData.resources[i].resource;
                // Null entries in the resource list are skipped.
                if (resource != null)
                {
                    if(resource.type == EResourceType.SocialCurrency)
                    {
                        HeroicCurrencyExtra += (int)resource.amount;
                    }
                    else if (resource.type == EResourceType.SoftCurrency)
                    {
                        SoftCurrencyExtra += (int)resource.amount;
                    }                
                }
            }

            // Continuing the example, a further 5 soft currency resource raises extra to 35, and
            // finalSc 260 yields a challenge share of 260 - (170 + 35) = 55.
            SoftCurrencyChallenge +=(int)m_missionRewardData.finalSc - (SoftCurrencyMain + SoftCurrencyExtra);
            HeroicCurrencyChallenge += (int)m_missionRewardData.finalHt - (HeroicCurrencyMain + HeroicCurrencyExtra);
        }

        private void ResetCurrencyRewards()
        {
            ExpMain = 0; 
            ExpChallenge = 0;

            SoftCurrencyExtra = 0;
            SoftCurrencyMain = 0;
            SoftCurrencyChallenge = 0;

            HeroicCurrencyExtra = 0;
            HeroicCurrencyMain = 0;
            HeroicCurrencyChallenge = 0;
        }
    }
}
