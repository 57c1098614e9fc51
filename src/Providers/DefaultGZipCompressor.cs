/*
 * Compresses and decompresses byte arrays in memory with GZip, in sync and async forms that follow
 * the same steps.
 */
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;

namespace TelreTo.Selmenex.Providers
{
    public class DefaultGZipCompressor : ICompressor
    {
        public byte[] Compress(byte[] input)
        {
            using (var output = new MemoryStream())
            {
                // The GZip stream must be disposed before ToArray so its final block and footer
                // reach the buffer; a MemoryStream still allows ToArray after it is closed.
                using (var gzip = new GZipStream(output, CompressionMode.Compress))
                {
                    gzip.Write(input, 0, input.Length);
                }

                return output.ToArray();
            }
        }

        public byte[] DeCompress(byte[] input)
        {
            // The input must be GZip data, or reading throws an InvalidDataException; the input
            // MemoryStream is disposed along with the GZip stream.
            using (var gzip = new GZipStream(new MemoryStream(input), CompressionMode.Decompress))
            using (var output = new MemoryStream())
            {
                gzip.CopyTo(output);
                return output.ToArray();
            }
        }

        public async Task<byte[]> CompressAsync(byte[] input)
        {
            using (var output = new MemoryStream())
            {
                // As in Compress, the GZip stream is disposed before the buffer is read, so the
                // footer is included.
                using (var gzip = new GZipStream(output, CompressionMode.Compress))
                {
                    await gzip.WriteAsync(input, 0, input.Length);
                }

                return output.ToArray();
            }
        }

        public async Task<byte[]> DeCompressAsync(byte[] input)
        {
            using (var gzip = new GZipStream(new MemoryStream(input), CompressionMode.Decompress))
            using (var output = new MemoryStream())
            {
                await gzip.CopyToAsync(output);
                return output.ToArray();
            }
        }
    }
}
