using Autodesk.Extensions.Json;

namespace Autodesk.WipDm.Client.Entities
{
    /// <summary>
    /// Defines possible query operators
    /// </summary>
    public enum QueryFolderContentsOperator
    {
        /// <summary>
        /// Equals
        /// </summary>
        [JsonEnumString("EQUALS")]
        Equals,

        /// <summary>
        /// Equals case insensitive
        /// </summary>
        [JsonEnumString("EQUALS_CI")]
        EqualsCaseInsensitive,

        /// <summary>
        /// Greater than
        /// </summary>
        [JsonEnumString("GREATER_THAN")]
        GreaterThan,

        /// <summary>
        /// Greater than or equal to
        /// </summary>
        [JsonEnumString("GREATER_THAN_EQUAL_TO")]
        GreaterThanEqualTo,

        /// <summary>
        /// Less than
        /// </summary>
        [JsonEnumString("LESS_THAN")]
        LessThan,

        /// <summary>
        /// Less than or equal to
        /// </summary>
        [JsonEnumString("LESS_THAN_EQUAL_TO")]
        LessThanEqualTo
    }

    /// <summary>
    /// Defines possible query algorithms for the relationships endpoint
    /// </summary>
    public enum RelationshipQueryAlgorithm
    {
        /// <summary>
        /// Fetches the state of the relationship on the actual tip
        /// </summary>
        [JsonEnumString("ACTUAL")]
        Actual,

        /// <summary>
        /// Fetches the state of the relationship on each historical tip
        /// </summary>
        [JsonEnumString("HISTORICAL")]
        Historical,

        /// <summary>
        /// Fetches the latest state of the relationship looking at historical tips
        /// </summary>
        [JsonEnumString("LATEST")]
        Latest,

        /// <summary>
        /// Fetches all entities that referenced the target lineage at anytime
        /// </summary>
        [JsonEnumString("ALL_VERSIONS")]
        AllVersions
    }

    /// <summary>
    /// Defines the possible directions for a relationship query
    /// </summary>
    public enum RelationshipQueryDirection
    {
        /// <summary>
        /// Query for parents
        /// </summary>
        [JsonEnumString("PARENTS")]
        Parents,

        /// <summary>
        /// Query for children
        /// </summary>
        [JsonEnumString("CHILDREN")]
        Children,

        /// <summary>
        /// Query for parents AND children
        /// </summary>
        [JsonEnumString("BOTH")]
        Both,

        /// <summary>
        /// Unsupported direction
        /// </summary>
        [JsonEnumString("UNSUPPORTED")]
        Unsupported
    }

    /// <summary>
    /// Defines the types of WIP and BIM360DM relationships
    /// </summary>
    public enum RelationshipType
    {
        /// <summary>
        /// A Derived relationship
        /// </summary>
        [JsonEnumString("DERIVED")]
        Derived,

        /// <summary>
        /// A dependency
        /// </summary>
        [JsonEnumString("DEPENDENCY")]
        Dependency,

        /// <summary>
        /// A Auxiliary relationship
        /// </summary>
        [JsonEnumString("AUXILIARY")]
        Auxiliary,

        /// <summary>
        /// An Xref relationship
        /// </summary>
        [JsonEnumString("XREF")]
        XRef,

        /// <summary>
        /// A containment relationship
        /// </summary>
        [JsonEnumString("INCLUDES")]
        Includes
    }

    /// <summary>
    /// Defines the directions by which data can be sorted
    /// </summary>
    public enum SortDirection
    {
        /// <summary>
        /// Sort from lowest to highest
        /// </summary>
        [JsonEnumString("ASC")]
        Ascending,

        /// <summary>
        /// Sort from highest to lowest
        /// </summary>
        [JsonEnumString("DESC")]
        Descending
    }

    /// <summary>
    /// Defines the possible states of a job response
    /// </summary>
    public enum Status
    {
        /// <summary>
        /// Undefined status or unrecognized type
        /// </summary>
        [JsonEnumString("UNSUPPORTED")]
        Unsupported,

        /// <summary>
        /// The state of the job request is complete. Refer to resultStatusCode to determine operation result.
        /// </summary>
        [JsonEnumString("COMPLETED")]
        Completed,

        /// <summary>
        /// The job is currently being processed.
        /// </summary>
        [JsonEnumString("STARTED")]
        Started,

        /// <summary>
        /// An error occured. Refer to resultStatusCode for error interpretation.
        /// </summary>
        [JsonEnumString("ERROR")]
        Error,

        /// <summary>
        /// The job has not been executed. Check again after the specified duration has passed. This value is not persisted.
        /// </summary>
        [JsonEnumString("NOT_EXECUTED")]
        NotExecuted
    }

    /// <summary>
    /// Defines the types of storage that can be used with WIP
    /// </summary>
    public enum StorageType
    {
        /// <summary>
        /// Undefined type, and NOT IN USE
        /// </summary>
        [JsonEnumString("UNSUPPORTED")]
        Unsupported,

        /// <summary>
        /// The file is stored in the OSS provided by WIP
        /// </summary>
        [JsonEnumString("OSS")]
        OSS,

        /// <summary>
        /// The credentials for the user-provided OSS is provided by WIP, NOT IN USE
        /// </summary>
        [JsonEnumString("OSS_PROVIDED")]
        OSSProvided,

        /// <summary>
        /// The file is stored in WIP
        /// </summary>
        [JsonEnumString("N2")]
        N2,

        /// <summary>
        /// The file is stored outside of WIP, and the credentials is NOT provided
        /// </summary>
        [JsonEnumString("S3")]
        S3,

        /// <summary>
        /// Indicates that the provider complete this job's requirement, and the client should request for the job result. See {@code href} or {@code sharedUrlSafeUrn} for the corresponding result.
        /// </summary>
        [JsonEnumString("SHARED")]
        Shared,

        /// <summary>
        /// Referal to other provider or fileStorage
        /// </summary>
        [JsonEnumString("SHARED_STORAGE_URN")]
        SharedStorageUrn,

        /// <summary>
        /// The job does NOT need to be completed, test may be used to perform a preflight operation
        /// </summary>
        [JsonEnumString("NONE")]
        None,
    }

    /// <summary>
    /// Defines the types of URL access grants that can be created
    /// </summary>
    public enum UrlAccess
    {
        /// <summary>
        /// Read only
        /// </summary>
        [JsonEnumString("read")]
        Read,

        /// <summary>
        /// Write only
        /// </summary>
        [JsonEnumString("write")]
        Write,

        /// <summary>
        /// Read and write
        /// </summary>
        [JsonEnumString("readwrite")]
        ReadWrite
    }
}
