/*
 * Keeps a process-wide table of database provider instances keyed by descriptive name, filled by
 * reflection the first time any lookup runs. Every lookup calls InitProviderFactory, which scans
 * only while the table is empty, so after TermProviderFactory the next lookup scans again.
 */
#region Using Directives

using System;
using System.Collections;
using System.Reflection;

using melremex.navrepo.settings.objects;
using melremex.navrepo.tools;

#endregion

namespace melremex.navrepo.database.providers
{
	internal class DatabaseProviderFactory
	{
		/// <summary>
		/// Static and shared by all callers. Keys are descriptive names and values are provider
		/// instances.
		/// </summary>
		private static Hashtable hmProviders = new Hashtable();

		public static void InitProviderFactory() 
		{
			if (DatabaseProviderFactory.hmProviders.Count == 0) 
			{
				// scan providers in package melremex.navrepo.database.providers
				ArrayList alProviders = 
					ResUtils.GetTypesInPackage("melremex.navrepo.database.providers");
				string sProvIntf = typeof(IDatabaseProvider).FullName;

				foreach (Type provType in alProviders) 
				{
					// Only types that implement IDatabaseProvider, matched by full interface name,
					// are built through their parameterless constructor. Hashtable.Add throws if
					// two providers report the same descriptive name.
					if (provType.GetInterface(sProvIntf, false) != null) 
					{
						IDatabaseProvider provider = 
							(IDatabaseProvider)provType.GetConstructor(Type.EmptyTypes).Invoke(null);
						DatabaseProviderFactory.hmProviders.Add(
							provider.GetDescriptiveName(), provider);
					}
				}
			}
		}

		public static void TermProviderFactory() 
		{
			DatabaseProviderFactory.hmProviders.Clear();
		}

		public static ArrayList GetDatabaseProviderList() 
		{
			InitProviderFactory();

			ArrayList alProviders = new ArrayList(DatabaseProviderFactory.hmProviders.Keys);
			// Sorting returns the names in alphabetical order rather than hash order.
			alProviders.Sort();
			return alProviders;
		}

		/// <summary>
		/// Returns a constant without scanning. It resolves to a provider only if one reports
		/// exactly this descriptive name.
		/// </summary>
		public static string GetDefaultDatabaseProviderName() 
		{
			// here do not run code that initializes the provider factory
			return "MS SQL Server";
		}

		public static IDatabaseProvider GetDatabaseProviderByDescrName(
			string sDescrName) 
		{
			InitProviderFactory();

			if (sDescrName == null || sDescrName.Length == 0) 
			{
				return null;
			}

			// The Hashtable indexer gives null for an unknown name.
			return (IDatabaseProvider)DatabaseProviderFactory.hmProviders[sDescrName];
		}

		public static IDatabaseProvider GetDatabaseProviderByShortName(
			string sShortName) 
		{
			InitProviderFactory();

			if (sShortName == null || sShortName.Length == 0) 
			{
				return null;
			}

			// A linear, case-sensitive match. If two providers share a short name, whichever the
			// hash enumeration reaches first wins.
			foreach (string sKey in DatabaseProviderFactory.hmProviders.Keys) 
			{
				IDatabaseProvider prov = 
					(IDatabaseProvider)DatabaseProviderFactory.hmProviders[sKey];
				if (prov.GetShortName().Equals(sShortName)) 
				{
					return prov;
				}
			}
			return null;
		}
	}
}
