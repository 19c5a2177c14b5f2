namespace SaveGameFree
{
    /// <summary>
    /// Basic serializer deserializer.
    /// </summary>
    public interface ISerializer
    {
        void Serialize(object obj, string filePath);
        /// <summary>
        /// T must match the type that Serialize wrote to filePath.
        /// </summary>
        T Deserialize<T>(string filePath);
    }
}
