using System.Collections.Generic;

/// <summary>
/// Game-wide switches, file names, ids and links.
/// </summary>
public static class GameConstants
{
    public const bool IS_DEBUG_MODE = false;
    // The purchase check stays in force: locked content needs the unlock product.
    public const bool IS_IAP_ON = true;
    public const string IAP_UNLOCK_ALL = "unlock_all";

    public const string SAVED_FILE_FORMAT = ".json";
    // The bundled data folder as the editor sees it, relative to the project.
    public const string SAVED_DATA_FOLDER = "Assets/Resources/saveddata/";
    public const string EDITABLE_SAVED_DATA_SUFFIX = "_editable";

    // Button key -> language id; the id is the file suffix under Resources/localizations.
    public static readonly Dictionary<string, string> LOCALIZED_LANGUAGES = new Dictionary<string, string>
    {
        { "english", "en" },
        { "french", "fr" }
    };
    // Button key -> label shown on that language's button.
    public static readonly Dictionary<string, string> LOCALIZED_STRINGS = new Dictionary<string, string>
    {
        { "english", "English" },
        { "french", "Français" }
    };
    // Language files are named this prefix plus the language id, e.g. "localized_en".
    public const string LOCALIZED_TEXT_NAME = "localized_";

    public const string ON_SOLVED_TRANSITION_ID = "OnSolved";
    public const string ON_UNSOLVED_TRANSITION_ID = "OnUnsolved";

    // Placeholder addresses.
    public const string FB_LINK = "https://example.com/social";
    public const string MORE_GAMES_1_LINK_ANDROID = "https://example.com/more-games-1";
    public const string MORE_GAMES_2_LINK_ANDROID = "https://example.com/more-games-2";
}
