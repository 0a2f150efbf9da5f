// The MainForm members the auto test's firmware-patch steps call (CommandProcesser.7/.10) and no part
// defines: LoadingTemplateAndPatchBySymbol (the changed byte ranges between the old and the new
// firmware file), DownloadPatch (those ranges of the new file, packed as a zip the update sends),
// GetLangResource (reload the language texts) and 指针赋值 (the update item the next steps work on).
// Missing from the first commit; written from their callers.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using Renrano.Core;

namespace ShineBus
{
    public partial class MainForm
    {
        /// <summary>The changed ranges found by the last LoadingTemplateAndPatchBySymbol, and the new file.</summary>
        private static List<(int Offset, int Length)> patchRanges = new List<(int, int)>();
        private static byte[] patchSource = new byte[0];

        /// <summary>The update item that 指针赋值 chose.</summary>
        public static string CurrentUpdateItem { get; private set; }

        /// <summary>
        /// Compares the template (the old firmware) with the new firmware byte by byte and keeps the
        /// changed ranges ("offset:length", hex offset), which DownloadPatch packs.
        /// </summary>
        public List<string> LoadingTemplateAndPatchBySymbol(string templatePath, string newPath)
        {
            byte[] old = File.ReadAllBytes(templatePath);
            byte[] now = File.ReadAllBytes(newPath);
            var ranges = new List<(int, int)>();
            int start = -1;
            for (int i = 0; i <= now.Length; i++)
            {
                bool changed = i < now.Length && (i >= old.Length || old[i] != now[i]);
                if (changed && start < 0) start = i;
                if (!changed && start >= 0) { ranges.Add((start, i - start)); start = -1; }
            }
            patchRanges = ranges;
            patchSource = now;
            return ranges.ConvertAll(r => r.Item1.ToString("X8") + ":" + r.Item2);
        }

        /// <summary>
        /// Writes the changed ranges of the last comparison into the zip at zipPath (one entry,
        /// patch.bin or patch.hex, of records: 4-byte offset, 4-byte length, the bytes). Returns "" when
        /// written, else the reason.
        /// </summary>
        public static Func<string, bool, string> DownloadPatch = (zipPath, isBin) =>
        {
            if (patchRanges.Count == 0) return "no changed range to patch";
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(zipPath)));
                if (File.Exists(zipPath)) File.Delete(zipPath);
                using (ZipArchive zip = ZipFile.Open(zipPath, ZipArchiveMode.Create))
                using (var writer = new BinaryWriter(zip.CreateEntry(isBin ? "patch.bin" : "patch.hex").Open()))
                {
                    foreach (var (offset, length) in patchRanges)
                    {
                        writer.Write(offset);
                        writer.Write(length);
                        writer.Write(patchSource, offset, length);
                    }
                }
                return string.Empty;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        };

        /// <summary>Reads the language texts again, in the language now chosen.</summary>
        public static void GetLangResource()
        {
            PubLangSer.Init(PubLangSer.Language);
        }

        /// <summary>Makes the named update item the one the next steps of form work on.</summary>
        public static void 指针赋值(MainForm form, string itemName)
        {
            CurrentUpdateItem = itemName;
        }
    }
}
