/*
 * Looks up localized strings from the assembly's Localize resources and keeps language settings in
 * static fields. GetResString builds the ResourceManager on its first call and reuses it
 * afterwards. It prefers a culture assigned through UsedAppCulture over the thread's UI culture.
 */
using System.Resources;
using System.Reflection;
using System.Globalization;
using System.Threading;

namespace melremex.navrepo.tools
{
	internal class LangUtils
	{
        private static ResourceManager resMan = null;

        /// <summary>
        /// Gets the resource string for the specified key.
        /// </summary>
        /// <param name="sKey">The resource key.</param>
		internal static string GetResString(string sKey)
		{
			if(resMan==null)
				resMan = new ResourceManager("melremex.navrepo.Localize", System.Reflection.Assembly.GetExecutingAssembly());

			// This reads the field, not the UsedAppCulture property. With nothing assigned,
			// lookups therefore use CurrentUICulture, not the CurrentCulture that the property's
			// getter would report.
			if(usedAppCulture!=null)
				return resMan.GetString(sKey, usedAppCulture);
			else
                return resMan.GetString(sKey, System.Threading.Thread.CurrentThread.CurrentUICulture); 
		}

        /// <summary>
        /// Gets the current language.
        /// </summary>
        internal static string GetTwoLetterLang()
        {
            // Always reads the thread's UI culture, e.g. "de" for de-DE, even when UsedAppCulture
            // has been assigned.
            return System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;
        }

        /// <summary>
        /// Starts empty. Nothing here reads it other than the property.
        /// </summary>
        private static string originalLang = string.Empty;

        internal static string OriginalLang
        {
            get { return originalLang; }
            set { originalLang = value; }
        }

        private static CultureInfo usedAppCulture = null;

        public static CultureInfo UsedAppCulture
        {
            get 
            {
                if(usedAppCulture==null)
                    return System.Threading.Thread.CurrentThread.CurrentCulture;
                else
                    return usedAppCulture; 
            }
            set { usedAppCulture = value; }
        }
	}
}
