namespace JsonEngine
{
    /// <summary>
    /// An enum to defined the dependency types that are defined by the standard. Note that this is not explicitly 
    /// stated in the standard, but is how the dependencies keyword works as I read the standard.
    /// </summary>
    public enum JSON_DEPENDENCY_TYPE
    {
        /// <summary>
        /// Default aliases INVALID at 0, so an unset dependency type reads as INVALID.
        /// </summary>
        INVALID = 0, SCHEMA, PROPERTY, Default = 0
    }
}
