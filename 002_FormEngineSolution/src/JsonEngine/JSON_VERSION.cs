namespace JsonEngine
{
    /// <summary>
    /// An enum to defining the JSON Schema versions at this time. Note that in the event a new version is encountered
    /// this becomes a place to add that value.
    /// </summary>
    public enum JSON_VERSION
    {
        /// <summary>
        /// GetJsonVersion maps both recognised schema identifiers to V4. Any other text stays
        /// INVALID.
        /// </summary>
        INVALID = 0, V4, Default = 0
    }
}
