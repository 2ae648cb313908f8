using System.IO;
using Ionic.BZip2;

/// <summary>BZip2 compression of byte arrays (DotNetZip's Ionic.BZip2).</summary>
public static class BZip2CompressTool
{
	/// <summary>Compresses with the given block size (1 to 9, in units of 100 KB).</summary>
	public static byte[] Compress(byte[] data, int blockSize)
	{
		using (MemoryStream output = new MemoryStream())
		{
			using (BZip2OutputStream bzip = new BZip2OutputStream(output, blockSize))
			{
				bzip.Write(data, 0, data.Length);
			}
			return output.ToArray();
		}
	}

	public static byte[] Decompress(byte[] data)
	{
		using (MemoryStream input = new MemoryStream(data))
		using (BZip2InputStream bzip = new BZip2InputStream(input))
		using (MemoryStream output = new MemoryStream())
		{
			bzip.CopyTo(output);
			return output.ToArray();
		}
	}
}
