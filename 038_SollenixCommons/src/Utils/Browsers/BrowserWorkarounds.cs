/*
 * Adjusts how detected browsers are launched. A fixed table maps a key text to one or more
 * executable file names, and Apply finds the first key found in a browser's name or path. With one
 * executable, the browser's path is pointed at that file name in the same folder and its Id is
 * recomputed through the supplied function. With several, the names go into ProgramFileNames and
 * the path is left alone. The table is rebuilt on each read of KnownExecutableMappings and passed
 * in by the caller, so Apply works with any dictionary of the same shape.
 */
namespace Sollenix.Commons.Utils.Browsers
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    using SolleNix.Utils.Annotations;
    using SolleNix.Utils.Base.Logging;
    using SolleNix.Utils.Base.Utils;
    using SolleNix.Utils.Windows.Models;

    /// <summary>
    /// Holds no state: both members are static and no field exists, so calls don't affect each
    /// other.
    /// </summary>
    public static class BrowserWorkarounds
    {
        /// <summary>
        /// Each read builds a new table with new arrays, so a caller may change what it receives
        /// without affecting later reads. The cost is rebuilding every entry on each access, so a
        /// caller applying it to many browsers should read it once and reuse it.
        /// </summary>
        public static IDictionary<string, string[]> KnownExecutableMappings
        {
            get
            {
                // With no comparer given, SortedList uses Comparer<string>.Default, which compares
                // by culture, and it enumerates entries in that sorted order rather than the order
                // written here. Adding a key equal to one already present throws
                // ArgumentException, so the keys must stay distinct or every read of this property
                // fails. Values may repeat: the name from hb.ie.eQ() appears under five keys, and
                // those from hb.ie.er() and hb.ie.ez() under two each. Nine entries list more than
                // one executable, and the entry under hb.ie.Fp() lists five.
                var mappings = new SortedList<string, string[]>
                               {
                                   {
                                       hb.ie.ep(),
                                       new[]
                                           {
                                               hb.ie.eQ()
                                           }
                                   },
                                   {
                                       hb.ie.eq(),
                                       new[]
                                           {
                                               hb.ie.eQ()
                                           }
                                   },
                                   {
                                       hb.ie.eR(),
                                       new[]
                                           {
                                               hb.ie.er()
                                           }
                                   },
                                   {
                                       hb.ie.eS(),
                                       new[]
                                           {
                                               hb.ie.es()
                                           }
                                   },
                                   {
                                       hb.ie.eT(),
                                       new[]
                                           {
                                               hb.ie.et(),
                                               hb.ie.eU()
                                           }
                                   },
                                   {
                                       hb.ie.eu(),
                                       new[]
                                           {
                                               hb.ie.eV()
                                           }
                                   },
                                   {
                                       hb.ie.ev(),
                                       new[]
                                           {
                                               hb.ie.eW(),
                                               hb.ie.ew()
                                           }
                                   },
                                   {
                                       hb.ie.eX(),
                                       new[]
                                           {
                                               hb.ie.ex()
                                           }
                                   },
                                   {
                                       hb.ie.eY(),
                                       new[]
                                           {
                                               hb.ie.ey()
                                           }
                                   },
                                   {
                                       hb.ie.eZ(),
                                       new[]
                                           {
                                               hb.ie.ez(),
                                               hb.ie.FA()
                                           }
                                   },
                                   {
                                       hb.ie.Fa(),
                                       new[]
                                           {
                                               hb.ie.ez()
                                           }
                                   },
                                   {
                                       hb.ie.FB(),
                                       new[]
                                           {
                                               hb.ie.Fb()
                                           }
                                   },
                                   {
                                       hb.ie.FC(),
                                       new[]
                                           {
                                               hb.ie.Fc()
                                           }
                                   },
                                   {
                                       hb.ie.FD(),
                                       new[]
                                           {
                                               hb.ie.Fd()
                                           }
                                   },
                                   {
                                       hb.ie.FE(),
                                       new[]
                                           {
                                               hb.ie.Fe()
                                           }
                                   },
                                   {
                                       hb.ie.FF(),
                                       new[]
                                           {
                                               hb.ie.eQ(),
                                               hb.ie.Ff()
                                           }
                                   },
                                   {
                                       hb.ie.FG(),
                                       new[]
                                           {
                                               hb.ie.Fg()
                                           }
                                   },
                                   {
                                       hb.ie.FH(),
                                       new[]
                                           {
                                               hb.ie.Fh(),
                                               hb.ie.FI()
                                           }
                                   },
                                   {
                                       hb.ie.Fi(),
                                       new[]
                                           {
                                               hb.ie.FJ()
                                           }
                                   },
                                   {
                                       hb.ie.Fj(),
                                       new[]
                                           {
                                               hb.ie.FK()
                                           }
                                   },
                                   {
                                       hb.ie.Fk(),
                                       new[]
                                           {
                                               hb.ie.FL()
                                           }
                                   },
                                   {
                                       hb.ie.Fl(),
                                       new[]
                                           {
                                               hb.ie.FM()
                                           }
                                   },
                                   {
                                       hb.ie.Fm(),
                                       new[]
                                           {
                                               hb.ie.FN()
                                           }
                                   },
                                   {
                                       hb.ie.Fn(),
                                       new[]
                                           {
                                               hb.ie.FO()
                                           }
                                   },
                                   {
                                       hb.ie.Fo(),
                                       new[]
                                           {
                                               hb.ie.FP()
                                           }
                                   },
                                   {
                                       hb.ie.Fp(),
                                       new[]
                                           {
                                               hb.ie.FQ(),
                                               hb.ie.Fq(),
                                               hb.ie.FR(),
                                               hb.ie.Fr(),
                                               hb.ie.FS()
                                           }
                                   },
                                   {
                                       hb.ie.Fs(),
                                       new[]
                                           {
                                               hb.ie.FT()
                                           }
                                   },
                                   {
                                       hb.ie.Ft(),
                                       new[]
                                           {
                                               hb.ie.FU()
                                           }
                                   },
                                   {
                                       hb.ie.Fu(),
                                       new[]
                                           {
                                               hb.ie.FV()
                                           }
                                   },
                                   {
                                       hb.ie.Fv(),
                                       new[]
                                           {
                                               hb.ie.FW()
                                           }
                                   },
                                   {
                                       hb.ie.Fw(),
                                       new[]
                                           {
                                               hb.ie.FX()
                                           }
                                   },
                                   {
                                       hb.ie.Fx(),
                                       new[]
                                           {
                                               hb.ie.FY()
                                           }
                                   },
                                   {
                                       hb.ie.Fy(),
                                       new[]
                                           {
                                               hb.ie.FZ()
                                           }
                                   },
                                   {
                                       hb.ie.Fz(),
                                       new[]
                                           {
                                               hb.ie.fA()
                                           }
                                   },
                                   {
                                       hb.ie.fa(),
                                       new[]
                                           {
                                               hb.ie.fB(),
                                               hb.ie.er()
                                           }
                                   },
                                   {
                                       hb.ie.fb(),
                                       new[]
                                           {
                                               hb.ie.fC()
                                           }
                                   },
                                   {
                                       hb.ie.fc(),
                                       new[]
                                           {
                                               hb.ie.fD()
                                           }
                                   },
                                   {
                                       hb.ie.fd(),
                                       new[]
                                           {
                                               hb.ie.fE()
                                           }
                                   },
                                   {
                                       hb.ie.fe(),
                                       new[]
                                           {
                                               hb.ie.fF()
                                           }
                                   },
                                   {
                                       hb.ie.ff(),
                                       new[]
                                           {
                                               hb.ie.fG()
                                           }
                                   },
                                   {
                                       hb.ie.fg(),
                                       new[]
                                           {
                                               hb.ie.fH()
                                           }
                                   },
                                   {
                                       hb.ie.fh(),
                                       new[]
                                           {
                                               hb.ie.fI()
                                           }
                                   },
                                   {
                                       hb.ie.fi(),
                                       new[]
                                           {
                                               hb.ie.fJ()
                                           }
                                   },
                                   {
                                       hb.ie.fj(),
                                       new[]
                                           {
                                               hb.ie.fK()
                                           }
                                   },
                                   {
                                       hb.ie.fk(),
                                       new[]
                                           {
                                               hb.ie.fL()
                                           }
                                   },
                                   {
                                       hb.ie.fl(),
                                       new[]
                                           {
                                               hb.ie.fM()
                                           }
                                   },
                                   {
                                       hb.ie.fm(),
                                       new[]
                                           {
                                               hb.ie.fN()
                                           }
                                   },
                                   {
                                       hb.ie.fn(),
                                       new[]
                                           {
                                               hb.ie.fO()
                                           }
                                   },
                                   {
                                       hb.ie.fo(),
                                       new[]
                                           {
                                               hb.ie.eQ(),
                                               hb.ie.fP()
                                           }
                                   },
                                   {
                                       hb.ie.fp(),
                                       new[]
                                           {
                                               hb.ie.fQ()
                                           }
                                   },
                                   {
                                       hb.ie.fq(),
                                       new[]
                                           {
                                               hb.ie.fR()
                                           }
                                   },
                                   {
                                       hb.ie.fr(),
                                       new[]
                                           {
                                               hb.ie.fS()
                                           }
                                   },
                                   {
                                       hb.ie.fs(),
                                       new[]
                                           {
                                               hb.ie.fT()
                                           }
                                   },
                                   {
                                       hb.ie.ft(),
                                       new[]
                                           {
                                               hb.ie.fU()
                                           }
                                   },
                                   {
                                       hb.ie.fu(),
                                       new[]
                                           {
                                               hb.ie.eQ()
                                           }
                                   },
                                   {
                                       hb.ie.fV(),
                                       new[]
                                           {
                                               hb.ie.fv()
                                           }
                                   },
                                   {
                                       hb.ie.fW(),
                                       new[]
                                           {
                                               hb.ie.fw()
                                           }
                                   },
                                   {
                                       hb.ie.fX(),
                                       new[]
                                           {
                                               hb.ie.fx()
                                           }
                                   },
                                   {
                                       hb.ie.fY(),
                                       new[]
                                           {
                                               hb.ie.fy()
                                           }
                                   },
                                   {
                                       hb.ie.fZ(),
                                       new[]
                                           {
                                               hb.ie.fz()
                                           }
                                   },
                                   {
                                       hb.ie.GA(),
                                       new[]
                                           {
                                               hb.ie.Ga()
                                           }
                                   },
                                   {
                                       hb.ie.GB(),
                                       new[]
                                           {
                                               hb.ie.Gb()
                                           }
                                   },
                                   {
                                       hb.ie.GC(),
                                       new[]
                                           {
                                               hb.ie.Gc()
                                           }
                                   },
                                   {
                                       hb.ie.GD(),
                                       new[]
                                           {
                                               hb.ie.Gd()
                                           }
                                   },
                                   {
                                       hb.ie.GE(),
                                       new[]
                                           {
                                               hb.ie.Ge()
                                           }
                                   },
                                   {
                                       hb.ie.GF(),
                                       new[]
                                           {
                                               hb.ie.Gf(),
                                               hb.ie.GG()
                                           }
                                   }
                               };
                // Returned as IDictionary, so callers see the sorted enumeration order but not the
                // SortedList type.
                return mappings;
            }
        }

        /// <summary>
        /// Changes the given browser in place and returns nothing. Both browser and exeMappings are
        /// dereferenced without a null check. appToIdMapFunc is called only when the path is
        /// rewritten to a single replacement, so a browser that matches no key or a
        /// multi-executable entry keeps its Id.
        /// </summary>
        public static void Apply(
            IInstalledApplication browser,
            IDictionary<string, string[]> exeMappings,
            [NotNull] Func<IInstalledApplication, string> appToIdMapFunc)
        {
            // FirstOrDefault walks the dictionary in its own order, which for the SortedList from
            // KnownExecutableMappings is sorted key order. The first key found, ignoring case, in
            // either Name or Path wins. So when two keys both occur, the one that sorts earlier
            // decides the result; for example, with keys "alpha" and "alphabeta" both present,
            // "alpha" is chosen.
            var mapping = exeMappings.FirstOrDefault(
                pair => browser.Name.ContainsIgnoreCase(pair.Key) || browser.Path.ContainsIgnoreCase(pair.Key));
            // When nothing matches, FirstOrDefault returns the default pair, with a null key and
            // null value. A real entry can't equal it, because SortedList rejects null keys, so
            // this comparison detects the no-match case.
            if (mapping.Equals(default(KeyValuePair<string, string[]>)))
            {
                // An unmatched browser is left entirely unchanged, including its Path, Id and
                // ProgramFileNames.
                return;
            }

            // This is the array held in the dictionary. With KnownExecutableMappings it is a new
            // array on each read of that property.
            var executables = mapping.Value;
            // Any count other than one takes this branch. An empty array leaves ProgramFileNames
            // as an empty array.
            if (executables.Length != 1)
            {
                // Logged with the browser name only, before any change is made.
                Logger.Info(hb.ie.Gg(), browser.Name);

                // Copied into a new array so that the browser does not share the array stored in
                // the mapping, and later edits to either one stay separate.
                browser.ProgramFileNames = new string[executables.Length];
                executables.CopyTo(browser.ProgramFileNames, 0);

                // Path and Id are kept as they are in the multi-executable case.
                return;
            }

            // Exactly one executable is listed, so it becomes the browser's file name.
            var replacement = executables[0];

            // The suffix test ignores case, so a path that already ends with the replacement, say
            // "X.EXE" against "x.exe", returns here without logging or recomputing the Id.
            if (browser.Path.EndsWithIgnoreCase(replacement))
            {
                return;
            }

            // Path.GetFileName takes the text after the last directory separator. That text is
            // what gets replaced, so the folder part of the path stays the same.
            var targetPathStr = Path.GetFileName(browser.Path);
            // Logs the browser name, the old path and the file name about to be replaced, before
            // the path changes.
            Logger.Info(hb.ie.GH(), browser.Name, browser.Path, targetPathStr);
            // For example, a Path of "C:\Apps\a.exe" with replacement "b.exe" gives a file name of
            // "a.exe" and a new Path of "C:\Apps\b.exe".
            browser.Path = browser.Path.ReplaceFirst(targetPathStr, replacement);
            // Runs after the path rewrite, so the supplied function sees the new Path. If the Id
            // depends on the path, moving this call earlier would derive it from the old file
            // name.
            browser.Id = appToIdMapFunc(browser);
        }
    }
}
