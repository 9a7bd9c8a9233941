namespace EventSystem
{
    /// <summary>
    /// Callback for event messages; the payload type depends on the TYPES value.
    /// </summary>
    public delegate void EventListener(object obj);

    /// <summary>
    /// Message that passes between script.
    /// </summary>
    public enum TYPES
    {
        /// <summary>
        /// Values start at 0 and count up in order, so new entries go at the end to keep existing
        /// numbers.
        /// </summary>
        LOCALIZATION_UPDATE_FIELDS = 0,
        CHARACTER_DAMAGE,
        CHARACTER_HEAL,
        ENEMY_AMOUNT_CLOSEBY
    }
}
