// Stand-in for the gzip Java plugin: UTF-8 text -> gzip -> base64 and back, with System.IO.Compression.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace com.ZaldaLia.cipher
{
	public class GZPluginAndroid
	{
		public static string GZcompress(string raw)
		{
			MemoryStream output = new MemoryStream();
			using (GZipStream gzip = new GZipStream(output, CompressionMode.Compress))
			{
				byte[] bytes = Encoding.UTF8.GetBytes(raw);
				gzip.Write(bytes, 0, bytes.Length);
			}
			return Convert.ToBase64String(output.ToArray());
		}

		public static string GZdecompress(string base64gzip)
		{
			MemoryStream output = new MemoryStream();
			using (GZipStream gzip = new GZipStream(new MemoryStream(Convert.FromBase64String(base64gzip)), CompressionMode.Decompress))
			{
				gzip.CopyTo(output);
			}
			return Encoding.UTF8.GetString(output.ToArray());
		}
	}
}
