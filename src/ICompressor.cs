/*
 * Converts byte arrays both ways, with each operation also offered as a Task-returning call.
 */
using System.Threading.Tasks;

namespace TelreTo.Selmenex
{
    public interface ICompressor
    {
        byte[] Compress(byte[] input);
        byte[] DeCompress(byte[] input);
        Task<byte[]> CompressAsync(byte[] input);
        Task<byte[]> DeCompressAsync(byte[] input);
    }
}
