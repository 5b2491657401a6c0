using System;
using System.IO;
using System.Reflection;
using System.Xml;

namespace SyleLix.Library.DAL
{
	/// <summary>
	/// Helper to get Name of the Database
	/// </summary>
	class DALHelper
	{
		// keep track of the current db class so we dont keep re instantiating it
		private static DatabaseBaseClass _database = null;
		/// <summary>
		/// Both are filled only as a side effect of GetDAL, so they stay empty until GetDatabase
		/// has been called once.
		/// </summary>
		private static string _poweredby = "";
		private static string _poweredbyurl = "";

		internal static DatabaseBaseClass GetDatabase()
		{
			// The backend is created on first use and kept in this static field; later changes to
			// the config file are not picked up.
			if(_database == null)
				_database = GetDAL();
			return _database;
		}

		internal static string PoweredBy
		{
			get{ return _poweredby; }
		}

		internal static string PoweredByURL
		{
			get{ return _poweredbyurl; }
		}

		/// <summary>
		/// Gets an XML DOM and returns the specified Key
		/// </summary>
		/// <param name="ConfigFile">Path of the config file</param>
		/// <param name="ParentName">Name of the parent node</param>
		/// <param name="KeyName">Name of the key node</param>
		/// <returns>The inner text of the key, or an empty string</returns>
		private static string GetXMLValue(string ConfigFile, string ParentName, string KeyName)
		{
			// Returns the first matching key found under any child of the root named ParentName;
			// empty when the root is not SyleLix or the key is absent. The file is loaded again on
			// every call.
			string returnValue = "";
			
			// create new XMLDOcument
			XmlDocument configDoc = new XmlDocument();
			// With no resolver, loading does not fetch external DTDs or entities referenced by the
			// file.
			configDoc.XmlResolver = null;
			// load the configfile
			configDoc.Load(ConfigFile);
			// get the root node
			XmlNode rootNode = configDoc.DocumentElement; 
			
			// make sure we have loaded the SyleLix config file
			if (rootNode != null && rootNode.Name == "SyleLix")  		
			{
				// loop through the child nodes of the root node
				for (int i=0;i<=rootNode.ChildNodes.Count-1;i++)
				{
					XmlNode currentNode = rootNode.ChildNodes[i];
					// find the node we are looking for
					if (currentNode.Name == ParentName)
					{
						// loop through this childnodes childnodes
						for (int j=0;j<=currentNode.ChildNodes.Count-1;j++)
						{
							XmlNode currentChildNode = currentNode.ChildNodes[j];
							// find the node we are looking for
							if(currentChildNode.Name == KeyName)
							{
								returnValue = currentChildNode.InnerText;
								return returnValue;
							}
						}
					}
				}
			}
			return returnValue;
		}
		private static DatabaseBaseClass GetDAL()
		{
			// get the currently executing assembly
			string AssemblyLocation = new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath;
			// get the physical path of the executing assembly
			AssemblyLocation = Path.Combine(Path.GetDirectoryName(AssemblyLocation), "DNFConfig.xml");
			// get the dal to use from the xmlconfigfile
			string DataBaseClass = GetXMLValue(AssemblyLocation, "Connection", "DatabaseClass");
			// create an instance of the DB object
			Type dbType = Type.GetType(DataBaseClass);
			// Type.GetType returns null for an unknown name, which makes CreateInstance throw.
			// Types outside this assembly need an assembly-qualified name. The type needs a public
			// parameterless constructor and must derive from DatabaseBaseClass or the cast fails.
			DatabaseBaseClass database = (DatabaseBaseClass) Activator.CreateInstance(dbType);
			// get powered by
			_poweredby = GetXMLValue(AssemblyLocation, "Connection", "PoweredByDatabase");
			_poweredbyurl = GetXMLValue(AssemblyLocation, "Connection", "PoweredByURL");
			// get the connection string and set
			string ConnectionString = GetXMLValue(AssemblyLocation, "Connection", "ConnectionString");
			// The setter throws ArgumentException when the key is missing or empty, so GetDatabase
			// fails rather than returning an unconfigured backend.
			database.ConnString = ConnectionString;
			
			return database;
		}

	}
}
