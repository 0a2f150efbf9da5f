// EncryptionBinFile: the encrypted-firmware step of the update (MainForm's ActionGetSysTem: a file whose
// name holds BinRenrano/HexRenrano is decrypted to a copy, and the copy is flashed). Missing from the
// first commit; written from its caller. The key is not part of the sources and none is made here:
// decrypting refuses, so the encrypted path stays closed; plain firmware files are not touched.
using System;
using System.IO;

namespace ShineBus.Common
{
    public static class EncryptionBinFile
    {
        /// <summary>
        /// Where the decrypted copy of inputFilePath goes: in directory (the input's own folder when
        /// empty), named &lt;name&gt;_decryptedFile&lt;suffix&gt;&lt;extension&gt;.
        /// </summary>
        public static string GenerateOutputFilePathWithBinWitDir(string directory, string inputFilePath, string suffix)
        {
            string dir = string.IsNullOrEmpty(directory) ? Path.GetDirectoryName(Path.GetFullPath(inputFilePath)) : directory;
            if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
            return Path.Combine(dir, Path.GetFileNameWithoutExtension(inputFilePath) + "_decryptedFile" + suffix + Path.GetExtension(inputFilePath));
        }

        public static class AesFileEncryption
        {
            /// <summary>Decrypts inputFilePath to outputFilePath: refused, no key is available.</summary>
            public static void Main_decryptedFile(string inputFilePath, string outputFilePath)
            {
                throw new InvalidOperationException("No decryption key: encrypted firmware files can't be used (" + Path.GetFileName(inputFilePath) + ")");
            }
        }
    }
}
