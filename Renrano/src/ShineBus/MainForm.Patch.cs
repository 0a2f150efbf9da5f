// The MainForm members the auto test's firmware-patch steps call (CommandProcesser.StartUpUpdateSteps/.PVUpdateAndResponses) and no part
// defines: LoadingTemplateAndPatchBySymbol and DownloadPatch (making a firmware patch by symbol from a
// template: no part of the tool and no served package holds that patch format, so none is made and
// DownloadPatch says so, which the step reports as a patch not produced), GetLangResource (reload the
// language texts) and 指针赋值 (the update item the next steps work on). Missing from the first commit;
// written from their callers.
using System;
using System.Collections.Generic;
using Renrano.Core;

namespace ShineBus
{
    public partial class MainForm
    {
        /// <summary>The update item that 指针赋值 chose.</summary>
        public static string CurrentUpdateItem { get; private set; }

        /// <summary>The patch items made from the template and the new firmware: none can be made here.</summary>
        public List<string> LoadingTemplateAndPatchBySymbol(string templatePath, string newPath)
        {
            return new List<string>();
        }

        /// <summary>Writes the patch package to zipPath; returns "" when written, else the reason.</summary>
        public static Func<string, bool, string> DownloadPatch = (zipPath, isBin) => "no patch generator is available";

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
