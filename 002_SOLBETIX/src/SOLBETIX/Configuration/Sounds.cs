namespace SOLBETIX.Configuration {
    public static class Sounds {
        public static string GAME_SOUNDS_FOLDER => Game.ROOT_ALVAVIO + "/" + "sounds/";

        /// <summary>
        /// These initializers run once; a later assignment replaces the path for every caller that
        /// reads it afterwards.
        /// </summary>
        public static string MUSIC_1 { get; set; } =
            "specialfolder://sounds-root/jane_composer__romantic_pop__dream_on_looped.wav";

        public static string SOUND_PUZZLE_PIECE_PICKUP { get; set; } =
            "specialfolder://sounds-root/custom_pickup3__pickup.wav";

        public static string SOUND_PUZZLE_PIECE_DROP { get; set; } =
            "specialfolder://sounds-root/inventory__book_close_02__drop.wav";

        public static string SOUND_PUZZLE_PIECE_JOINED { get; set; } =
            "specialfolder://sounds-root/inventory__book_close_01__merge.wav";

        public static string SOUNT_GOOD_NEWS_FLYER { get; set; } =
            "specialfolder://sounds-root/interfacefx__brain_needles__sfxW04_wonder.wav";

        public static string SOUND_PUZZLE_SAVED { get; set; } =
            "specialfolder://sounds-root/interfacefx__brain_needles__sfxW10_save.wav";

        /// <summary>
        /// This defaults to the same file as SOUND_PUZZLE_SAVED. The two are separate properties,
        /// so reassigning one leaves the other unchanged.
        /// </summary>
        public static string SOUND_COLLECTION_COMPLETED { get; set; } =
            "specialfolder://sounds-root/interfacefx__brain_needles__sfxW10_save.wav";
    }
}
