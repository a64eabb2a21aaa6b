/*
 * Resolves numeric text ids to translated strings and fills named placeholders in them. The first
 * use of Instance runs Setup. Setup picks the build's preferred language (en_GB if it isn't
 * available), parses its table synchronously, caches five entries, loads the glyph bit set and
 * raises onLanguageChange. ChangeLanguageAsync later swaps in the table of a TranslationsDef, once
 * only, parsing it on a thread-pool thread while the coroutine waits frame by frame. A lookup runs
 * Get, then GetRaw (theme key replacement), then Translate (loaded table, then cache); Get(string,
 * mapper) rewrites {name:format} placeholders into numbered ones for string.Format.
 */
using SolraDor.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using ELanguages = AcierProtocol.ELanguages;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils;
using SharedBaseLib.Core;
using SharedBaseLib.Serialization;
using UnityEngine;

namespace Assets.Scripts.UI.Localization
{
    public class LocalizationManager
    {
        private const string s_LanguagePref = "LOC_LANGUAGE";
        private const string s_charsetFile = "Localization/charset";

        public const ELanguages FallbackLanguage = ELanguages.en_GB;

        /// <summary>
        /// Matches a placeholder: a name of letters, digits, '_' or '-' in braces, with an optional
        /// ':' and a format that is one letter or digit followed only by digits. "{count:N0}" gives
        /// value "count" and format "N0". "{count:N00x}" and "{a b}" don't match, stay as literal
        /// braces and then make string.Format fail in Get.
        /// </summary>
        readonly Regex m_variableRegex = new Regex(@"(?<start>{)(?<value>[0-9a-zA-Z_-]{1,})(?::(?<format>([A-Z]|\d)\d{0,}?))?(?<end>})", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
        /// <summary>
        /// Matches NGUI markup: a six-hex-digit color such as [ff8800], [b], [u], [i], the closing
        /// forms [/b], [/u], [/i], and [-]; IgnoreCase also admits [B] or [/I].
        /// </summary>
        readonly Regex m_clearNGUIFormatRegex = new Regex(@"\[([0-9a-fA-F]{6}|[buiBUI]|/[ibuIBU]|-)\]", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

        /// <summary>
        /// Translate reads these entries when the loaded table is null or lacks a key. Setup fills
        /// them from the first table, so they still resolve after a failed later load leaves
        /// m_languageData null.
        /// </summary>
        public BBDictionary<StringId, string> m_cachedLocaStrings = new BBDictionary<StringId, string>();

        /// <summary>
        /// The table of the current language, replaced as a whole after each load; it becomes null
        /// when a load fails.
        /// </summary>
        private BBDictionary<StringId, string> m_languageData = new BBDictionary<StringId, string>();

        private System.Collections.BitArray m_charset;

        private ELanguages m_language;

        private BBDictionary<StringId, string> m_currentLoadingDict;

        private bool m_tagTranslatedText;
        private bool m_showStringId;

        private static LocalizationManager m_instance;

        /// <summary>
        /// Values matched by the current Get(string, mapper) call, in placeholder order; one list
        /// serves every call and is cleared at the start of each.
        /// </summary>
        private readonly List<object> m_mappedValues = new List<object>();

        private LocalizationManager()
        {}

        /// <summary>
        /// Used when Get receives no mapper; it maps the name EMPTY, in any case, to an empty
        /// string, so "{EMPTY}" formats to nothing.
        /// </summary>
        private static readonly StringMapper s_defaultMapper = new StringMapper() { { "EMPTY", string.Empty } };
        private static readonly BBTextFormatter s_textFormatter = new BBTextFormatter();

        public ELanguages CurrentLanguage
        {
            get { return m_language; }
        }

        public bool IsFinalLanguageInitilized { get; private set; }

        public bool TagTranslatedText
        {
            get { return m_tagTranslatedText; }
            set
            {
                // Assigning the current value fires nothing; a change makes every onLanguageChange
                // subscriber localize again.
                if (m_tagTranslatedText == value)
                {
                    return;
                }
                m_tagTranslatedText = value;
                EventDelegate.Execute(onLanguageChange);
            }
        }

        public bool ShowStringId
        {
            get { return m_showStringId; }
            set
            {
                if (m_showStringId != value)
                {
                    m_showStringId = value;
                    EventDelegate.Execute(onLanguageChange);
                }
            }
        }

        public static LocalizationManager Instance
        {
            get
            {
                // The first access runs Setup, which reads Main.Instance and the StateManager
                // theme manager and parses the whole table before returning, so both must already
                // exist and the caller blocks meanwhile.
                if (m_instance == null)
                {
                    m_instance = new LocalizationManager();
                    m_instance.Setup();
                }
                return m_instance;
            }
        }

        public static bool LanguageLoaded
        {
            // Doesn't create the manager; false before the first Instance access and after a load
            // that failed.
            get { return m_instance != null && m_instance.m_languageData != null; }
        }

        public static LocalizationManager Initialize()
        {
            return Instance;
        }

        public void PurgeManager()
        {
            // Stores the enum name of the current language, e.g. "en_GB", under LOC_LANGUAGE.
            PlayerPrefs.SetString(s_LanguagePref, m_language.ToString());
        }

        public void ResetManager()
        {}

        private void Setup()
        {
            ELanguages preferredLanguage = Main.Instance.BuildDefinition.PreferredLanguage;
            if (!UIDataMapper.AvailableLanguages.ContainsKey((int)preferredLanguage))
            {
                preferredLanguage = FallbackLanguage;
            }
            TextAsset language = Resources.Load<TextAsset>(UIDataMapper.AvailableLanguages[(int)preferredLanguage]);
            LoadLanguage(language);
            m_language = preferredLanguage;
            // Subscribers are told before the charset and the cached entries are in place.
            EventDelegate.Execute(onLanguageChange);
            TextAsset charsetAsset = Resources.Load < TextAsset>(s_charsetFile);
            m_charset = new System.Collections.BitArray(charsetAsset.bytes);
            // Ids 9770 to 9774 are read through GetRaw, so any theme replacement applies, and are
            // stored under their own numbers.
            m_cachedLocaStrings.Add(9770, GetRaw(9770));
            m_cachedLocaStrings.Add(9771, GetRaw(9771));
            m_cachedLocaStrings.Add(9772, GetRaw(9772));
            m_cachedLocaStrings.Add(9773, GetRaw(9773));
            m_cachedLocaStrings.Add(9774, GetRaw(9774));
        }

        private string Translate(StringId _key)
        {
            if (_key == null || !_key.Valid)
            {
                return string.Empty;
            }

            string value;
            // Tries the loaded table first and the cache second; a key found in neither gives an
            // empty string, not the id.
            if ((m_languageData == null || !m_languageData.TryGetValue(_key, out value)) && !m_cachedLocaStrings.TryGetValue(_key, out value))
            {
                return string.Empty;
            }

            return value;
        }

        /// <summary>
        /// Lists placeholder names in the order they appear, keeping their case and any duplicates:
        /// for "{a} and {A:N0}" it returns "a" and "A". Replace is called only to visit the
        /// matches, and its result is dropped.
        /// </summary>
        public List<string> GetParametersInString(StringId _stringId)
        {
            string baseString = GetRaw(_stringId);
            List<string> parameters = new List<string>();
            m_variableRegex.Replace(baseString, m =>
            {
                string value = m.Groups["value"].Captures[0].Value;
                parameters.Add(value);
                return null;
            });
            return parameters;
        }

        public string Get(StringId _key, StringMapper _mapper = null)
        {
            string val = GetRaw(_key);
            return Get(val, _mapper);
        }

        public string GetRaw(StringId _key)
        {
            // Value is cast to int for the theme manager, and the key it returns is the one
            // Translate looks up.
            int locaKey = Singleton<StateManager>.Instance.ThemesManager.GetLocaReplacementThemeKey((int)_key.Value);
            return Translate(locaKey);
        }

        public string Get(string _baseString, StringMapper _mapper)
        {
            string process = string.Empty;
            _mapper = _mapper ?? s_defaultMapper;
            m_mappedValues.Clear();
            // Each placeholder found in the mapper becomes a numbered one that keeps its format,
            // and its value is appended to m_mappedValues. With name and count mapped, "{name} has
            // {count:N0}" becomes "{0} has {1:N0}". A placeholder the mapper lacks is dropped, so
            // "Hi {who}" becomes "Hi ".
            process = m_variableRegex.Replace(_baseString, m =>
            {
                string starter = m.Groups["start"].Captures[0].Value;
                string ender = m.Groups["end"].Captures[0].Value;
                string formater = m.Groups["format"].Captures.Count > 0 ? ":" + m.Groups["format"].Captures[0].Value : string.Empty;
                string proccesValue = m.Groups["value"].Captures[0].Value;

                string key = proccesValue.ToLowerInvariant();
                object mappedValue;
                if (_mapper.TryGetValue(key, out mappedValue))
                {
                    m_mappedValues.Add(mappedValue);
                    return starter + (m_mappedValues.Count - 1) + formater + ender;
                }

                return string.Empty;
            });

            // Braces the regex didn't match, such as a lone "{" in a translation, make
            // string.Format throw, and the whole result is then an empty string.
            try
            {
                if (_mapper != null)
                {
                    return string.Format(s_textFormatter, process, m_mappedValues.ToArray());
                }
                else
                {
                    return _baseString;
                }
            }
            catch (FormatException)
            {
                return string.Empty;
            }
        }

        public string StripNGUIAndNewLineFormat(StringId _locaKey, StringMapper _mapper = null)
        {
            return StripNGUIAndNewLineFormat(Get(_locaKey, _mapper), _mapper);
        }

        public string StripNGUIAndNewLineFormat(string _locaText, StringMapper _mapper = null)
        {
            // Only "\n" becomes a space; "\r" stays. "[b]Line1\nLine2[/b]" gives "Line1 Line2".
            string replaceRetLines = _locaText.Replace("\n", " ");

            return ClearNGUIFormat(replaceRetLines);
        }

        public string ClearNGUIFormat(string _removeFormat)
        {
            return m_clearNGUIFormatRegex.Replace(_removeFormat, string.Empty);
        }

        public string GetInteger(long _value, string _format = null)
        {
            return FormatNumber(_value, _format);
        }

        public string GetDecimal(double _value, string _format = null)
        {
            return FormatNumber(_value, _format);
        }

        /// <summary>
        /// With no format the number goes through "{0}"; otherwise the format is spliced into the
        /// item, so GetInteger(7, "D3") formats with "{0:D3}". Both paths use BBTextFormatter.
        /// </summary>
        static string FormatNumber(object _number, string _format = null)
        {
            if (_format == null)
            {
                return string.Format(s_textFormatter, "{0}", _number);
            }

            string format = "{0:" + _format + "}";
            return string.Format(s_textFormatter, format, _number);
        }

        public bool HasKey(StringId _key)
        {
            // Only checks the loaded table without theme replacement, so ids that Get resolves
            // from the cache still report false here.
            return m_languageData != null && m_languageData.ContainsKey(_key);
        }

        public static List<EventDelegate> onLanguageChange = new List<EventDelegate>();

        public IEnumerator ChangeLanguageAsync(Database.TranslationsDef _translationsDef)
        {
            // Runs at most once: the flag is set before loading starts, so a call during or after
            // the first load ends at once.
            if (IsFinalLanguageInitilized)
            {
                yield break;
            }
            IsFinalLanguageInitilized = true;
            WaitForEndOfFrame wait = new WaitForEndOfFrame();

            TextAsset languageAsset = _translationsDef.TranslationResource.GetObject<TextAsset>();
            // CurrentLanguage already reports the new language while the old table still serves
            // lookups, until the swap below.
            m_language = _translationsDef.Language;


            IEnumerator ite = LoadLanguageAsync(languageAsset);
            // Steps the nested loader by hand and waits for the end of a frame between steps, so
            // this must run as a coroutine.
            while (ite.MoveNext())
            {
                yield return wait;
            }

            // The new table arrives in a single assignment; after a failed parse it is null, and
            // lookups fall back to the cache.
            m_languageData = m_currentLoadingDict;
            m_currentLoadingDict = null;

            EventDelegate.Execute(onLanguageChange);

            _translationsDef.TranslationResource.ClearCache();
        }

        private void LoadLanguage(TextAsset _language)
        {
            IEnumerator ite = LoadLanguageAsync(_language);

            // The yielded waits are ignored, so MoveNext spins until the worker thread sets done,
            // blocking the caller for the whole parse.
            while (ite.MoveNext()) { }

            m_languageData = m_currentLoadingDict;
            m_currentLoadingDict = null;
        }

        private IEnumerator LoadLanguageAsync(TextAsset _language)
        {
            IEnumerator ite = LoadLanguageFileAsync(_language);
            while (ite.MoveNext())
            {
                yield return new WaitForEndOfFrame();
            }

            yield break;
        }

        private IEnumerator LoadLanguageFileAsync(TextAsset _language)
        {
            WaitForEndOfFrame wait = new WaitForEndOfFrame();
            long mem = Profiler.GetMonoUsedSize();

            Exception error = null;

            bool done = false;

            // The bytes are read on the calling thread; the worker sees only the byte array.
            byte[] bytes = _language.bytes;
            ThreadPool.QueueUserWorkItem((state) =>
            {
                try
                {
                    using (MemoryStream reader = new MemoryStream(bytes))
                    {
                        using (DataBinarySerializer deserializer = new DataBinarySerializer(reader, EMode.Read))
                        {
                            // Layout: an Int32 count, then that many pairs of an Int64 id and a
                            // string. Any exception while reading is caught below.
                            int total = deserializer.SerializeInt32("total");
                            m_currentLoadingDict = new BBDictionary<StringId, string>(total);
                            for (int i = 0; i < total; i++)
                            {
                                long id = deserializer.SerializeInt64("id");
                                string content = deserializer.SerializeString("c");
                                m_currentLoadingDict.Add(id, content);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                // done is set on success and on failure, so the wait loop below ends either way.
                done = true;
            });

            while (!done)
            {
                yield return wait;
            }

            mem = Profiler.GetMonoUsedSize() - mem;


            if (error != null)
            {
                // A failed load hands on null and discards the entries already read.
                m_currentLoadingDict = null;
                yield break;
            }
            
            yield break;
        }

        public bool CanDisplayGlyph(int _glyphId)
        {
            if (m_charset == null)
            {
                return false;
            }

            if (_glyphId < 0 || _glyphId >= m_charset.Count)
            {
                return false;
            }

            // A BitArray built from bytes takes each byte's bits least significant first, so glyph
            // id 65 is bit 1 of byte 8.
            return m_charset[_glyphId];
        }
    }
}
