namespace JsonEngine
{
    // Any $ref pointer in a given JSON Schema
    // Need to verify the same pointer is not used to refer to differing content.
    // 1. #definitions reference in the same schema
    // 2. #anchor style reference in the same schema
    // 3. External file reference in the same schema
    // 4. External schema that represents both content the present schema uses as well
    //    as the content that the independent schema uses.

    // #anchor style reference MUST be unique in their content and with the schema $ref encountered so
    // different schemas will refer to the same namespace. An anchor thus must not be replicated
    // in more than one schema definition explictly or implicitly.

    // External reference schema must also adhere to the above SAME anchor restriction for all schemas that
    // utilize this external file reference. Using external references allows all schemas to refer to a common
    // set of schemas or resources. External schema resources can be pulled in to a schema using the '$ref' 
    // keyword pointer. This enables the widest use of schema definitions verses using the scoped inclusion
    // via the '#defintions' or anchor.

    // Externals schema with anchors must be uniquely defined! If two schemas are combined and one defines the anchor
    // 'cat' for example in express manner then the schema that references this schema will fail if it also defines 'cat'
    // as an anchor because the namesapces will collide.
    // The example above will fail to parse per the standard. This allows for a single valid reference point for the
    // '$ref' keyword.

    public enum JSON_POINTER_TYPE
    {
        /// <summary>
        /// INVALID doubles as "any kind" in IsValidReferenceUrl, which then tries all three
        /// patterns. GetReferenceType returns it when no pattern matches. Default aliases it at 0.
        /// </summary>
        INVALID = 0, EXTERNAL, INTERNAL, DEFINITIONS, Default = 0
    }
}
