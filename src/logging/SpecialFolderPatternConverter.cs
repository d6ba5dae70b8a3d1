/*
 * Writes a folder path chosen by the converter's Option into log4net pattern output. The path is
 * the application log directory, a parsed special folder, or else the value of an environment
 * variable of the same name.
 */
using System;
using System.IO;
using log4net.Appender;
using log4net.Layout;
using log4net.Util;
using log4net;
using log4net.Core;
using log4net.Config;
using melremex.navrepo.tools;

namespace melremex.navrepo.logging
{
    class SpecialFolderPatternConverter : PatternConverter
    {
        protected override void Convert(TextWriter writer, object state)
        {
            try
            {
                if (Option.Equals("AppLogDir", StringComparison.InvariantCultureIgnoreCase))
                {
                    string sLogPath = Globals.GetPersonalLogDir();
                    writer.Write(sLogPath);
                }
                else
                {
                    // Parsing ignores case, so "mydocuments" resolves to MyDocuments, and an
                    // unknown name throws and falls through to the catch.
                    Environment.SpecialFolder sf =
                    (Environment.SpecialFolder)Enum.Parse(typeof(Environment.SpecialFolder), Option, true);
                    writer.Write(Environment.GetFolderPath(sf));
                }
            }
            catch (Exception)
            {
                // Any failure above is retried as an environment variable lookup, e.g. TEMP. An
                // unset variable returns null, which TextWriter.Write writes as nothing.
                string s = Environment.GetEnvironmentVariable(Option);
                writer.Write(s);
            }
        }
    }
    
}
