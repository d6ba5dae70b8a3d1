using System;
using System.IO;
using System.Reflection;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;

namespace melremex.navrepo.tools
{
	/// <summary>
	/// Helpers for resources embedded in the executing assembly. Names are full manifest names such
	/// as "melremex.navrepo.images.icons.NavObjs.ico".
	/// </summary>
	internal class ResUtils
	{
		/// <summary>
		/// Returns null when the resource does not exist or the lookup throws. The caller owns the
		/// stream and must close it.
		/// </summary>
		internal static Stream GetResourceStream(string sResFileName) 
		{
			Assembly crassembly = Assembly.GetExecutingAssembly();
			Stream result = null;
            try {
                Stream stream = crassembly.GetManifestResourceStream(sResFileName);
				return stream; 
			}
			catch (Exception) {}
			return result;
		}

		/// <summary>
		/// Returns null when the resource is missing or is not a readable image. The caller
		/// disposes the image.
		/// </summary>
		internal static System.Drawing.Image GetResourceImage(string sResFileName) 
		{
			Stream crStream = null;
			try 
			{
				crStream = GetResourceStream(sResFileName); 
				if (crStream == null)
					return null;
			}
			catch (Exception) 
			{
				return null;
			}
			try 
			{
				System.Drawing.Image result = System.Drawing.Image.FromStream(crStream); 
				// The image reads from the stream for as long as it lives, so it is not closed.
				crStream = null;
				return result;
			}
			catch (Exception) 
			{
				return null;
			}
			finally 
			{
				if (null != crStream)
					crStream.Close();
			}
		}

		internal static Icon GetResourceIcon(string sResFileName) 
		{
			Stream crStream = null;
			try 
			{
				crStream = GetResourceStream(sResFileName); 
				if (null == crStream)
				{
					return null;
				}
			}
			catch (Exception) 
			{
				return null;
			}
			try 
			{
				System.Drawing.Icon result = new Icon(crStream); 
				return result;
			}
			catch (Exception) 
			{
				return null;
			}
			finally 
			{
				if (null != crStream)
					crStream.Close();
			}
		}

		internal static Icon GetApplicationIcon() 
		{
			return GetResourceIcon("melremex.navrepo.images.icons.NavObjs.ico");
		}

		/// <summary>
		/// A missing resource leaves crStream null, so the Length access throws and null is
		/// returned. The bytes come from one Read call into an array of the stream's full length.
		/// </summary>
		internal static byte[] GetResourceBytes(string sResFileName) 
		{
			Stream crStream = null;
			try 
			{
				// Get the current assembly
				Assembly crassembly = Assembly.GetExecutingAssembly();
				// Get the manifest resource stream
				crStream = crassembly.GetManifestResourceStream(sResFileName);
				byte[] result = new byte[crStream.Length];
				crStream.Read(result, 0, result.Length);
				crStream.Close();
				crStream = null;
				return result; 
			}
			catch (Exception) 
			{
				return null; 
			}
			finally 
			{
				if (null != crStream)
					crStream.Close();
			}
		}

		/// <summary>
		/// Matches the namespace exactly: "a.b" takes a.b.C but not a.b.c.D. A nested type such as
		/// a.b.Outer+Inner is included, since its last dot comes before "Outer".
		/// </summary>
		internal static ArrayList GetTypesInPackage(string sPackage) 
		{
			ArrayList types = new ArrayList();
			// Get the current assembly
			Assembly crassembly = Assembly.GetExecutingAssembly(); // could use GetCallingAssembly(); to get more information from the stack (as opposed to the assembly)
			// Read the current assembly
			Type[] typelist = crassembly.GetTypes();
			foreach (Type typ in typelist) 
			{
				int dotpos = typ.FullName.LastIndexOf(".");
				if (dotpos<0) continue; // if for some reason we have a global class defined in the package...
				if (typ.FullName.Substring(0, dotpos).Equals(sPackage)) 
				{
					types.Add(typ);
				}
			}
			return types;
		}

		internal static List<string> GetResNamesInPackage(string sPackage) 
		{
            List<string> resources = new List<string>();
			// Get the current assembly
			Assembly crassembly = Assembly.GetExecutingAssembly();
            // Read the current assembly. Get the manifest resource names
            string[] names = crassembly.GetManifestResourceNames();
            foreach (string sResFullName in names)
            {
                int dotpos = sResFullName.LastIndexOf(".");
                if (dotpos < 0) continue;
                // Prefix match, so resources of sub-packages are included. The added dot keeps
                // "a.b" from matching "a.bc.x".
                if (sResFullName.StartsWith(sPackage + "."))
                {
                    resources.Add(sResFullName);
                }
			}
			return resources;
		}
	}
}
