/*
 * Defines fifteen string constants that name achievements, each value being "ACHIEVEMENT_ID_"
 * followed by the field's suffix in upper case.
 */
namespace buildaway
{
    /// <summary>
    /// The static class holds no state and cannot be instantiated. Because the members are const,
    /// their values are inlined into any code that uses them, so a changed value only takes effect
    /// once that code is recompiled.
    /// </summary>
    public static class GPGSIds 
    {
        /// <summary>
        /// Keep the field-name-to-value pattern when adding entries; for example,
        /// achievement_tycoon maps to ACHIEVEMENT_ID_TYCOON.
        /// </summary>
        public const string achievement_tycoon = "ACHIEVEMENT_ID_TYCOON";

        public const string achievement_city_full_of_life = "ACHIEVEMENT_ID_CITY_FULL_OF_LIFE";

        public const string achievement_real_estate_agent = "ACHIEVEMENT_ID_REAL_ESTATE_AGENT";

        public const string achievement_serial_realtor = "ACHIEVEMENT_ID_SERIAL_REALTOR";

        public const string achievement_structural_mastermind = "ACHIEVEMENT_ID_STRUCTURAL_MASTERMIND";

        public const string achievement_build_away = "ACHIEVEMENT_ID_BUILD_AWAY";

        public const string achievement_the_honorable_mayor = "ACHIEVEMENT_ID_THE_HONORABLE_MAYOR";

        public const string achievement_electrician = "ACHIEVEMENT_ID_ELECTRICIAN";

        public const string achievement_running_the_economy = "ACHIEVEMENT_ID_RUNNING_THE_ECONOMY";

        public const string achievement_city_administrator = "ACHIEVEMENT_ID_CITY_ADMINISTRATOR";

        public const string achievement_neighborhood = "ACHIEVEMENT_ID_NEIGHBORHOOD";

        public const string achievement_architect = "ACHIEVEMENT_ID_ARCHITECT";

        public const string achievement_tap_beginner = "ACHIEVEMENT_ID_TAP_BEGINNER";

        public const string achievement_supercharger = "ACHIEVEMENT_ID_SUPERCHARGER";

        public const string achievement_cosmopolitan = "ACHIEVEMENT_ID_COSMOPOLITAN";
    }
}
