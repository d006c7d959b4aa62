/*
 * G's save writers read back by Asset in raw mode, and G's direction conventions.
 */
using System.IO;
using Xunit;

namespace Program.Tests
{
    public class GTests
    {
        [Fact]
        public void WrittenFieldsReadBackThroughRawAsset()
        {
            string path = Path.GetTempFileName();
            using (MemoryStream stream = new MemoryStream())
            {
                G.paoWriteByteInt(stream, 200);
                G.paoWriteByteInt(stream, -1);
                G.paoWriteByteBool(stream, false);
                G.paoWriteByteBool(stream, true);
                G.paoWriteTwoBytes(stream, -300);
                G.paoWriteFourBytes(stream, -70000);
                G.writeOnStream(stream, "Caf\u00e9 01/02");
                File.WriteAllBytes(path, stream.ToArray());
            }

            Asset asset = new Asset();
            asset.paoDoesAssetExist = true;
            asset.paoOpenFile(path);
            Assert.Equal(200, asset.pao_readDataInt());
            Assert.Equal(-1, asset.pao_readDataUInt());
            Assert.False(asset.pao_readDataBool());
            Assert.True(asset.pao_readDataBool());
            Assert.Equal(-300, asset.paoReadDataInt16());
            Assert.Equal(-70000, asset.paoReadDataInt32());
            Assert.Equal("Caf\u00e9 01/02", asset.paoReadDataString());
            Assert.Equal(asset.paoGetFileLength(), asset.paoGetFilePosition());
            asset.Close();
            File.Delete(path);
        }

        [Fact]
        public void AnglesMapToScreenDirections()
        {
            Assert.Equal(-1f, G.__84(5, 5, 5, 5));
            Assert.Equal(-1, G.__87(G.__84(5, 5, 5, 5)));
            Assert.Equal(AnimDir.RIGHT, G.__87(G.__84(0, 0, 10, 0)));
            Assert.Equal(AnimDir.LEFT, G.__87(G.__84(0, 0, -10, 0)));
            Assert.Equal(AnimDir.FRONT, G.__87(G.__84(0, 0, 0, 10)));
            Assert.Equal(AnimDir.BR, G.__87(G.__84(0, 0, 10, -10)));
        }
    }
}
