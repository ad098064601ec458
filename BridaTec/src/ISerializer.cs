namespace BridaTec
{
    /// <summary>
    /// Both methods require a public parameterless constructor, which XML deserialization needs to
    /// create the entity.
    /// </summary>
    public interface ISerializer
    {
        /// <summary>
        /// Returns a string which holds the xml of the entity
        /// </summary>
        string Serialize<TEntity>(TEntity entity) where TEntity : class, new();

        /// <summary>
        /// Returns the deserialized entity back from the xml string
        /// </summary>
        TEntity Deserialize<TEntity>(string entity) where TEntity : class, new();
    }
}
