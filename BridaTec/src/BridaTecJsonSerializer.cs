/*
 * Converts objects to and from JSON text with DataContractJsonSerializer, using UTF-8 bytes in a
 * memory stream in both directions. A new serializer is built for the entity type on each call, so
 * the class keeps no state between calls.
 */
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace BridaTec
{
    /// <inheritdoc cref="ISerializer" />
    public class BridaTecJsonSerializer : ISerializer
    {
        /// <inheritdoc />
        public string Serialize<TEntity>(TEntity entity) where TEntity : class, new()
        {
            using (var ms = new MemoryStream())
            {
                new DataContractJsonSerializer(typeof(TEntity)).WriteObject(ms, entity);
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        /// <inheritdoc />
        public TEntity Deserialize<TEntity>(string entity) where TEntity : class, new()
        {
            var serializer = new DataContractJsonSerializer(typeof(TEntity));
            using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(entity)))
            {
                // The as cast gives null instead of throwing when the object read is not a
                // TEntity.
                return serializer.ReadObject(ms) as TEntity;
            }
        }
    }
}
