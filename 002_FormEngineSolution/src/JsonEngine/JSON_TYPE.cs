namespace JsonEngine
{
    /// <summary>
    /// An enum for the JSON types as per the standard.
    /// </summary>
    public enum JSON_TYPE
    {
        /// <summary>
        /// INTEGER is listed after NULL, so the numeric values do not follow any ordering of the
        /// types. Default aliases INVALID at 0.
        /// </summary>
        INVALID = 0, NUMBER, STRING, BOOLEAN, ARRAY, OBJECT, NULL, INTEGER, Default = 0
    }
}
