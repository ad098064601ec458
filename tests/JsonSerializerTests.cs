/*
 * Checks BridaTecJsonSerializer through ISerializer: a request serializes to compact JSON, an
 * answer with a nested Version object reads back field by field, and null or non-JSON input
 * throws.
 */
using System;
using System.Runtime.Serialization;
using BridaTec;
using Xunit;

namespace Libraries.Tests
{
    public class JsonSerializerTests
    {
        [Fact]
        public void SerializeAndDeserializeJson()
        {
            ISerializer serializer = new BridaTecJsonSerializer();

            Assert.Equal("{\"Name\":\"Configurator\"}", serializer.Serialize(new DownloadVersionRequest { Name = "Configurator" }));
            // The Version object uses the _Major, _Minor, _Build and _Revision names. Message is
            // absent from the text, so it stays null.
            var answer = serializer.Deserialize<DownloadVersionAnswer>(
                "{\"Success\":true,\"Version\":{\"_Major\":2,\"_Minor\":1,\"_Build\":3,\"_Revision\":4},\"FileName\":\"a.msi\",\"CRC32\":\"0A1B2C3D\"}");
            Assert.True(answer.Success);
            Assert.Equal(new Version(2, 1, 3, 4), answer.Version);
            Assert.Equal("a.msi", answer.FileName);
            Assert.Equal("0A1B2C3D", answer.CRC32);
            Assert.Null(answer.Message);
        }

        [Fact]
        public void DeserializeRejectsWhatIsNotJson()
        {
            ISerializer serializer = new BridaTecJsonSerializer();

            Assert.Throws<ArgumentNullException>(() => serializer.Deserialize<DownloadVersionAnswer>(null));
            Assert.Throws<SerializationException>(() => serializer.Deserialize<DownloadVersionAnswer>("<html>"));
        }
    }
}
