using System;

namespace JsonEngine
{
    // Note: 'not', 'anyOf', 'allOf', and 'oneOf' are not well defined! Enum 'allOf', 'anyOf' used to be one group returned.
    // This now is explicit as much as possible by heuristics.
    // Not' is the conceptual inverse of its JSON SCHEMA OBJECT definition. 'Any' is considered 'All' and therefore is very ambiguous.
    // 'allOf' appears to be the only really clear definition. All others need to be clarifed/rectified. For the moment
    // assume that in the event that more than one 'allOf' exists that the JSON SCHEMA OBJECT is actually processed using an
    // accrued 'AND' of the validations.
    public enum JSON_CONSTRAINT_TYPE
    {
        /// <summary>
        /// INVALID and Default share the value 0, so an unset field reads as INVALID.
        /// ConvertToObjects takes INVALID to mean no combining keyword applies and skips
        /// DoConstriant.
        /// </summary>
        INVALID = 0, ONEOF, ALLOF, ANYOF, NOT, Default = 0
    }
}
