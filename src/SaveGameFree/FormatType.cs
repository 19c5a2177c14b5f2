using System;

namespace SaveGameFree
{
    /// <summary>
    /// The format type indicates format file that we want to save data into.
    /// </summary>
    public enum FormatType
    {
        /// <summary>
        /// Values are implicit: Binary is 0, so an unset FormatType means Binary.
        /// </summary>
        Binary,
        JSON,
        XML
    } 

    /// <summary>
    /// Type of path for easy search in inspector.
    /// </summary>
    public enum PathType
    {
        PersistentDataPath,
        DataPath,
        StreamingAssetsPath
    } 
}
