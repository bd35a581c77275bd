// Manages different language files for localization.
// Also pulls localized text given ID
// easily from the correct language file.
namespace Norvelix
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using MiniJSON;
	using UnityEngine;
	
	/// <summary>
	/// Loads every language file up front and answers text lookups, falling back to the default
	/// language when the current one lacks an id.
	/// </summary>
	public class LocalizationManager : ISystem
	{
		// Text returned when no localized text is found.
		public static readonly string DEFAULT_LOC_TEXT = "??";
		
		/// <summary>
		/// Keyed by the language id, which is the value of each pair passed to the constructor, not
		/// the key.
		/// </summary>
		private Dictionary<string, Dictionary<string, object>> m_localizedTexts = new Dictionary<string, Dictionary<string, object>>();
		// Fallback language used when a text is missing.
		private string m_defaultLanguage;
		
		private SettingsData m_settingsData;
		private GameEngine m_gameEngine;

		// Load every language file and remember the fallback language.
		public LocalizationManager(Dictionary<string, string> languages, string path, string prefix, string defaultLanguage = "en")
		{
			foreach (KeyValuePair<string, string> langPair in languages) {
				// Files are found under Resources as path/prefix + language id.
				var textFile = Resources.Load(path + "/" + prefix + langPair.Value, typeof(TextAsset)) as TextAsset;
				Dictionary<string, object> dict = Json.Deserialize(textFile.text) as Dictionary<string, object>;
				// Two pairs with the same language id throw here, because Dictionary.Add rejects
				// duplicate keys.
				m_localizedTexts.Add(langPair.Value, dict);
			}
			// The default language must be one of the loaded language ids, or the fallback lookup
			// cannot find its file.
			m_defaultLanguage = defaultLanguage;
		}
		
		public void InitSystem(GameEngine gameEngine)
		{
			m_gameEngine = gameEngine;
		}

		public void StartSystem()
		{
			m_settingsData = m_gameEngine.GetSystem<GamePersisters>().GetData<SettingsData>();
		}
		
		public void OnChangeScene(int index)
		{
		}
		// Return value from corresponding language file based on
		// attribute ID.
		public string GetLocalizedText(string lang, string textId)
		{
			// A null or empty id, or a language that was never loaded, returns "??" without trying
			// the default language.
			if(!String.IsNullOrEmpty(textId) && m_localizedTexts.ContainsKey(lang))
			{
				object t;
				if(m_localizedTexts[lang].TryGetValue(textId, out t))
					return t.ToString();
				else if (m_localizedTexts[m_defaultLanguage].TryGetValue(textId, out t))
					return t.ToString();
			}
			return DEFAULT_LOC_TEXT;
		}
        /// <summary>
        /// Valid only after StartSystem has loaded the settings.
        /// </summary>
        public string GetLocalizedText(string textId)
        {
            return GetLocalizedText(m_settingsData.Lang, textId);
        }
	}
}
