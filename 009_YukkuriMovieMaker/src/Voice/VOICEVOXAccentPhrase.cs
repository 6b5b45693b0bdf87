/*
 * Represents one accent phrase of a VOICEVOX audio query as a subclass of UndoRedoable. Its
 * JsonProperty names match the query's snake_case keys. The scalar properties store their values
 * through Set, and the constructor connects Moras to the base class's collection subscription.
 */
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.Voice
{
    public class VOICEVOXAccentPhrase : UndoRedoable
    {
        /// <summary>
        /// Get-only with an initializer, so Json.NET fills this existing instance, which is the one
        /// subscribed in the constructor.
        /// </summary>
        [JsonProperty("moras")]
        public ObservableCollection<VOICEVOXMora> Moras { get; } = [];
        private int accent;
        [JsonProperty("accent")]
        public int Accent { get => accent; set => Set(ref accent, value); }

        private VOICEVOXMora? pauseMora;
        [JsonProperty("pause_mora")]
        public VOICEVOXMora? PauseMora { get => pauseMora; set => Set(ref pauseMora, value); }

        private bool isInterrogative;
        [JsonProperty("is_interrogative")]
        public bool IsInterrogative { get => isInterrogative; set => Set(ref isInterrogative, value); }

        public VOICEVOXAccentPhrase()
        {
            SubscribeObservableCollectionChangedAndChild(Moras);
        }
    }
}
