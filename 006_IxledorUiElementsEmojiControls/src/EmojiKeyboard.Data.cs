using static Ixledor.UiElements.EmojiControls.Emojis;

namespace Ixledor.UiElements.EmojiControls
{
    public partial class EmojiKeyboard
    {
        /// <summary>
        /// The emoji table: one entry per picture, grouped by category, each category in its tab.
        /// FileName is the code point string that getEmojiForChar makes from Character.
        /// </summary>
        private static void LoadEmojis()
        {
            AddToCategory(new Emoji { Name = "grinning face", ShortName = ":grinning:", Character = "\U0001F600", Category = "people", Keywords = "face grin happy smile", FileName = "1f600", Order = 1 });
            AddToCategory(new Emoji { Name = "face with tears of joy", ShortName = ":joy:", Character = "\U0001F602", Category = "people", Keywords = "face laugh tears", FileName = "1f602", Order = 2 });
            AddToCategory(new Emoji { Name = "smiling face with heart-eyes", ShortName = ":heart_eyes:", Character = "\U0001F60D", Category = "people", Keywords = "face love heart", FileName = "1f60d", Order = 3 });
            AddToCategory(new Emoji { Name = "smiling face with sunglasses", ShortName = ":sunglasses:", Character = "\U0001F60E", Category = "people", Keywords = "face cool sun", FileName = "1f60e", Order = 4 });
            AddToCategory(new Emoji { Name = "smiling face", ShortName = ":relaxed:", Character = "\u263A\uFE0F", Category = "people", Keywords = "face smile", FileName = "263a", Order = 5 });
            AddToCategory(new Emoji { Name = "thumbs up", ShortName = ":thumbsup:", Character = "\U0001F44D", Category = "people", Keywords = "hand yes good", FileName = "1f44d", Order = 6 });
            AddToCategory(new Emoji { Name = "waving hand", ShortName = ":wave:", Character = "\U0001F44B", Category = "people", Keywords = "hand hello bye", FileName = "1f44b", Order = 7 });
            AddToCategory(new Emoji { Name = "family: man, woman, girl", ShortName = ":family_mwg:", Character = "\U0001F468\u200D\U0001F469\u200D\U0001F467", Category = "people", Keywords = "family parents child", FileName = "1f468-1f469-1f467", Order = 8 });
            AddToCategory(new Emoji { Name = "dog face", ShortName = ":dog:", Character = "\U0001F436", Category = "nature", Keywords = "animal pet", FileName = "1f436", Order = 9 });
            AddToCategory(new Emoji { Name = "cat face", ShortName = ":cat:", Character = "\U0001F431", Category = "nature", Keywords = "animal pet", FileName = "1f431", Order = 10 });
            AddToCategory(new Emoji { Name = "sunflower", ShortName = ":sunflower:", Character = "\U0001F33B", Category = "nature", Keywords = "flower plant", FileName = "1f33b", Order = 11 });
            AddToCategory(new Emoji { Name = "evergreen tree", ShortName = ":evergreen_tree:", Character = "\U0001F332", Category = "nature", Keywords = "tree plant", FileName = "1f332", Order = 12 });
            AddToCategory(new Emoji { Name = "sun", ShortName = ":sunny:", Character = "\u2600\uFE0F", Category = "nature", Keywords = "weather sun bright", FileName = "2600", Order = 13 });
            AddToCategory(new Emoji { Name = "snowflake", ShortName = ":snowflake:", Character = "\u2744\uFE0F", Category = "nature", Keywords = "weather cold winter", FileName = "2744", Order = 14 });
            AddToCategory(new Emoji { Name = "rainbow", ShortName = ":rainbow:", Character = "\U0001F308", Category = "nature", Keywords = "weather rain", FileName = "1f308", Order = 15 });
            AddToCategory(new Emoji { Name = "red apple", ShortName = ":apple:", Character = "\U0001F34E", Category = "food", Keywords = "fruit", FileName = "1f34e", Order = 16 });
            AddToCategory(new Emoji { Name = "pizza", ShortName = ":pizza:", Character = "\U0001F355", Category = "food", Keywords = "food cheese", FileName = "1f355", Order = 17 });
            AddToCategory(new Emoji { Name = "hamburger", ShortName = ":hamburger:", Character = "\U0001F354", Category = "food", Keywords = "food burger", FileName = "1f354", Order = 18 });
            AddToCategory(new Emoji { Name = "shortcake", ShortName = ":cake:", Character = "\U0001F370", Category = "food", Keywords = "dessert sweet", FileName = "1f370", Order = 19 });
            AddToCategory(new Emoji { Name = "hot beverage", ShortName = ":coffee:", Character = "\u2615", Category = "food", Keywords = "drink tea coffee", FileName = "2615", Order = 20 });
            AddToCategory(new Emoji { Name = "beer mug", ShortName = ":beer:", Character = "\U0001F37A", Category = "food", Keywords = "drink bar", FileName = "1f37a", Order = 21 });
            AddToCategory(new Emoji { Name = "soccer ball", ShortName = ":soccer:", Character = "\u26BD", Category = "activity", Keywords = "ball sport football", FileName = "26bd", Order = 22 });
            AddToCategory(new Emoji { Name = "basketball", ShortName = ":basketball:", Character = "\U0001F3C0", Category = "activity", Keywords = "ball sport", FileName = "1f3c0", Order = 23 });
            AddToCategory(new Emoji { Name = "guitar", ShortName = ":guitar:", Character = "\U0001F3B8", Category = "activity", Keywords = "music instrument", FileName = "1f3b8", Order = 24 });
            AddToCategory(new Emoji { Name = "video game", ShortName = ":video_game:", Character = "\U0001F3AE", Category = "activity", Keywords = "game controller", FileName = "1f3ae", Order = 25 });
            AddToCategory(new Emoji { Name = "trophy", ShortName = ":trophy:", Character = "\U0001F3C6", Category = "activity", Keywords = "prize win", FileName = "1f3c6", Order = 26 });
            AddToCategory(new Emoji { Name = "flag in hole", ShortName = ":golf:", Character = "\u26F3", Category = "activity", Keywords = "sport golf", FileName = "26f3", Order = 27 });
            AddToCategory(new Emoji { Name = "rocket", ShortName = ":rocket:", Character = "\U0001F680", Category = "travel", Keywords = "space launch", FileName = "1f680", Order = 28 });
            AddToCategory(new Emoji { Name = "automobile", ShortName = ":red_car:", Character = "\U0001F697", Category = "travel", Keywords = "car drive", FileName = "1f697", Order = 29 });
            AddToCategory(new Emoji { Name = "airplane", ShortName = ":airplane:", Character = "\u2708\uFE0F", Category = "travel", Keywords = "plane flight", FileName = "2708", Order = 30 });
            AddToCategory(new Emoji { Name = "bicycle", ShortName = ":bike:", Character = "\U0001F6B2", Category = "travel", Keywords = "bike ride", FileName = "1f6b2", Order = 31 });
            AddToCategory(new Emoji { Name = "house", ShortName = ":house:", Character = "\U0001F3E0", Category = "travel", Keywords = "home building", FileName = "1f3e0", Order = 32 });
            AddToCategory(new Emoji { Name = "sailboat", ShortName = ":sailboat:", Character = "\u26F5", Category = "travel", Keywords = "boat sea", FileName = "26f5", Order = 33 });
            AddToCategory(new Emoji { Name = "mobile phone", ShortName = ":iphone:", Character = "\U0001F4F1", Category = "objects", Keywords = "phone cell", FileName = "1f4f1", Order = 34 });
            AddToCategory(new Emoji { Name = "laptop", ShortName = ":computer:", Character = "\U0001F4BB", Category = "objects", Keywords = "computer pc", FileName = "1f4bb", Order = 35 });
            AddToCategory(new Emoji { Name = "watch", ShortName = ":watch:", Character = "\u231A", Category = "objects", Keywords = "clock time", FileName = "231a", Order = 36 });
            AddToCategory(new Emoji { Name = "light bulb", ShortName = ":bulb:", Character = "\U0001F4A1", Category = "objects", Keywords = "idea light", FileName = "1f4a1", Order = 37 });
            AddToCategory(new Emoji { Name = "key", ShortName = ":key:", Character = "\U0001F511", Category = "objects", Keywords = "lock password", FileName = "1f511", Order = 38 });
            AddToCategory(new Emoji { Name = "antenna bars", ShortName = ":signal_strength:", Character = "\U0001F4F6", Category = "objects", Keywords = "signal wifi network", FileName = "1f4f6", Order = 39 });
            AddToCategory(new Emoji { Name = "red heart", ShortName = ":heart:", Character = "\u2764\uFE0F", Category = "symbols", Keywords = "love heart", FileName = "2764", Order = 40 });
            AddToCategory(new Emoji { Name = "check mark button", ShortName = ":white_check_mark:", Character = "\u2705", Category = "symbols", Keywords = "check yes ok", FileName = "2705", Order = 41 });
            AddToCategory(new Emoji { Name = "cross mark", ShortName = ":x:", Character = "\u274C", Category = "symbols", Keywords = "cross no", FileName = "274c", Order = 42 });
            AddToCategory(new Emoji { Name = "star", ShortName = ":star:", Character = "\u2B50", Category = "symbols", Keywords = "star night", FileName = "2b50", Order = 43 });
            AddToCategory(new Emoji { Name = "keycap: #", ShortName = ":hash:", Character = "#\uFE0F\u20E3", Category = "symbols", Keywords = "number keycap", FileName = "23-20e3", Order = 44 });
            AddToCategory(new Emoji { Name = "recycling symbol", ShortName = ":recycle:", Character = "\u267B\uFE0F", Category = "symbols", Keywords = "recycle arrows", FileName = "267b", Order = 45 });
            AddToCategory(new Emoji { Name = "flag: United States", ShortName = ":flag_us:", Character = "\U0001F1FA\U0001F1F8", Category = "flags", Keywords = "flag country", FileName = "1f1fa-1f1f8", Order = 46 });
            AddToCategory(new Emoji { Name = "flag: United Kingdom", ShortName = ":flag_gb:", Character = "\U0001F1EC\U0001F1E7", Category = "flags", Keywords = "flag country", FileName = "1f1ec-1f1e7", Order = 47 });
            AddToCategory(new Emoji { Name = "flag: Germany", ShortName = ":flag_de:", Character = "\U0001F1E9\U0001F1EA", Category = "flags", Keywords = "flag country", FileName = "1f1e9-1f1ea", Order = 48 });
            AddToCategory(new Emoji { Name = "flag: France", ShortName = ":flag_fr:", Character = "\U0001F1EB\U0001F1F7", Category = "flags", Keywords = "flag country", FileName = "1f1eb-1f1f7", Order = 49 });
            AddToCategory(new Emoji { Name = "flag: Japan", ShortName = ":flag_jp:", Character = "\U0001F1EF\U0001F1F5", Category = "flags", Keywords = "flag country", FileName = "1f1ef-1f1f5", Order = 50 });
            AddToCategory(new Emoji { Name = "chequered flag", ShortName = ":checkered_flag:", Character = "\U0001F3C1", Category = "flags", Keywords = "flag race finish", FileName = "1f3c1", Order = 51 });
        }
    }
}
