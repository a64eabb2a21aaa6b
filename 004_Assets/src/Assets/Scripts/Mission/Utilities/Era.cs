/*
 * Extension helpers for the EEra flag enum. They iterate and print set flags, test intersection
 * and containment, and narrow an era condition to the preloaded era. They also build cached lists
 * of exported eras and humanoid bundle flag sets on first use. The exported set is the OR of every
 * EEra value except those in SkippedEras. The bundle sets are the exported values outside
 * HumanoidEras plus each exported non-empty combination of HumanoidEras.
 */
using System;
using System.Collections.Generic;
using Database;
using System.Linq;
using AcierProtocol;


namespace Assets.Scripts.Mission.Utilities
{
    public static class Era
    {
        #region Variables

        private static EEra[] s_ExportedEras;
        private static EEra[] s_HumanoidBundleFlagSets;

        public static readonly EEra[] Eras = Enum.GetValues(typeof(EEra)).Cast<EEra>().ToArray();

        public static readonly List<EEra> SkippedEras = new List<EEra> { 0, EEra.ALL };

        public static readonly EEra[] HumanoidEras = { EEra.Italy, EEra.Caribbean };

        private static EEra s_ExportedErasFlagSet = 0;

        #endregion

        #region Functions

        #region Special

        // for parameters that refer to era condition
        // we do application specific work here
        public static EEra ShrinkToContext(this EEra _era)
        {
            // we prevent asking for conditioned eras that we don't have
            EEra dataEra = HumanoidData.PreloadedEra;

            // strip the abstract from fixed conditioned eras
            EEra conditionedEra = EnumExtensions.Fix(_era) & (dataEra | EEra.Common);
            // Fix turns 0 into Common, and the mask keeps only the preloaded era and Common.
            // Example, with Italy and Common as separate flags and Italy preloaded: Italy|Common
            // keeps both bits, so Common is stripped and Italy is returned, while 0 becomes Common
            // and stays Common.
            if (conditionedEra != EEra.Common)
            {
                conditionedEra &= ~EEra.Common;
            }

            return conditionedEra;
        }
        
        #endregion

        #region Flag set management

        public static IEnumerable<EEra> IterateEras(this EEra _eraFlags)
        {
            EEra era = EEra.Italy;
            // Checks Eras.Length - 1 single-bit values, starting at Italy and shifting one bit
            // left each step. Each value whose bits are all set in the input is yielded, in bit
            // order.
            for (int i = 0; i < Eras.Length - 1; era = (EEra)((int)era << 1), i++)
            {
                if ((_eraFlags & era) == era)
                {
                    yield return era;
                }
            }
        }

        public static string ToListString(this EEra _eraFlags, string _separator = "")
        {
            var sb = new System.Text.StringBuilder();
            bool firstIteration = true;
            foreach (EEra flag in _eraFlags.IterateEras())
            {
                if (!firstIteration)
                {
                    sb.Append(_separator);
                }
                sb.Append(flag);
                firstIteration = false;
            }
            return sb.ToString();
        }

        /// <summary>
        /// Enum's own ToString instance method wins over this extension in normal call syntax. This
        /// version only runs when called as Era.ToString(value).
        /// </summary>
        public static string ToString(this EEra _eraFlags)
        {
            return _eraFlags.ToListString(string.Empty);
        }

        public static bool Intersects(this EEra _era, EEra _flagSet)
        {
            return (_era & _flagSet) != 0;
        }

        public static bool Contains(this EEra _era, EEra _flagSet)
        {
            // Every set contains 0, while the empty set contains only 0.
            return (_era & _flagSet) == _flagSet && (_era != 0 || _flagSet == 0);
        }

        public static bool IsExported(this EEra _era)
        {
            return Intersects(_era, ExportedErasFlagSet);
        }

        /// <summary>
        /// Built once. It lists each declared EEra value, single or combined, that shares a bit
        /// with ExportedErasFlagSet.
        /// </summary>
        public static EEra[] ExportedEras
        {
            get
            {
                if (s_ExportedEras == null)
                {
                    var exportedEras = new List<EEra>();
                    foreach (EEra era in Enum.GetValues(typeof(EEra)))
                    {
                        if (IsExported(era))
                        {
                            exportedEras.Add(era);
                        }
                    }

                    s_ExportedEras = exportedEras.ToArray();
                }

                return s_ExportedEras;
            }
        }

        public static EEra ExportedErasFlagSet
        {
            get
            {
                // A value of 0 means the set has not been computed yet; it is built on the first
                // read.
                if (s_ExportedErasFlagSet == 0)
                {
                    foreach (EEra era in Enum.GetValues(typeof(EEra)))
                    {
                        if (SkippedEras.Contains(era))
                        {
                            continue;
                        }

                        s_ExportedErasFlagSet |= era;
                    }
                }

                return s_ExportedErasFlagSet;
            }
        }

        public static EEra[] HumanoidBundleFlagSets
        {
            get
            {
                if (s_HumanoidBundleFlagSets == null)
                {
                    var flagSets = new List<EEra>();

                    foreach (EEra era in ExportedEras)
                    {
                        if (AcierProtocolExtensions.Contains(HumanoidEras, era))
                        {
                            continue;
                        }

                        flagSets.Add(era);
                    }

                    // Generate all possible combinations inside a for loop. Magic Flags and Eras operations!
                    for (int i = (int)Math.Pow(2.0, HumanoidEras.Length), j = 1; j < i; j++)
                    {
                        // j runs from 1 to 2^n - 1, and each set bit of j picks one HumanoidEras
                        // entry. With Italy and Caribbean, j = 1, 2 and 3 give Italy, Caribbean
                        // and Italy|Caribbean.
                        EEra era = 0;
                        for (int bit = 0; bit < HumanoidEras.Length; bit++)
                        {
                            if ((j & (1 << bit)) != 0)
                            {
                                era |= HumanoidEras[bit];
                            }
                        }

                        if (IsExported(era))
                        {
                            flagSets.Add(era);
                        }
                    }


                    s_HumanoidBundleFlagSets = flagSets.ToArray();
                }

                return s_HumanoidBundleFlagSets;
            }
        }

        #endregion // Flag set management

        #endregion
    }
}
