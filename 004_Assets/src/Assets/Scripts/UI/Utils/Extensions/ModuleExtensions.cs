/*
 * Extension methods on ModuleData that give the fraction of a module still available, worked out
 * from its duration type, and report whether it has expired using ModuleFormatHelper's
 * remaining-time computation.
 */
using System;
using AcierProtocol;
using Assets.Scripts.UI.Screens.ModuleScreen;
using Assets.Scripts.UI.State;
using UnityEngine;

namespace Assets.Scripts.UI.Utils.Extensions
{
    /// <summary>
    /// Syntax Sugar to avoid duplicated code
    /// </summary>
    public static class ModuleExtensions
    {
        public static float RemainingPercentage(this ModuleData _module)
        {
            // Duration types other than temporary and charge leave this at 0, so they report 1.
            float portionUsed = 0.0f;

            switch (_module.durationType)
            {
                case EDurationType.EDT_TEMPORARY:
                {
                    if (_module.expireTimeStamp != 0)
                    {
                        DateTime currentTime = StateManager.Instance.ServerTimeManager.Now;
                        DateTime expTime = ServerTimeManager.ToLocalTimeMilliseconds(_module.expireTimeStamp);
                        // Seconds from now until expiry. With duration 100 and 25 seconds left
                        // this gives 0.25, and the method returns 0.75. Past expiry the difference
                        // is negative and is clamped to 0, giving 1.
                        double elapsed = (expTime - currentTime).TotalSeconds;
						
                        portionUsed = Mathf.Max(0, ((float)elapsed / (float)_module.duration));
                    }
                    else
                    {
                        // A temporary module with no expiry timestamp gets 1 here, so it reports
                        // 0.
                        portionUsed = 1.0f;
                    }
					
                }

                break;
				
                case EDurationType.EDT_CHARGE:
                {
                    // For charge modules expireTimeStamp acts as a count. Duration 10 and
                    // expireTimeStamp 4 give 1 - 6/10 = 0.4, so the method returns 0.6.
                    portionUsed = 1.0f - ((float)((long)_module.duration - _module.expireTimeStamp)) / (float)_module.duration;
                }

                break;
            }
			
            float portionAvailable = 1.0f - portionUsed;

            return portionAvailable;
        }

        public static bool Expired(this ModuleData _module)
        {
            // Counts as expired once the helper's remaining milliseconds reach zero or go below
            // it.
            return ModuleFormatHelper.ComputeRemainingMilliSeconds(_module) <= 0;
        }
    }
}
