/*
 * Holds the transmitters the user works with, together with a registry of transmitter types found
 * in plug-in DLLs. GetPlugIns loads each .dll in a folder and registers every public, non-abstract
 * type that implements IWSD9Transmitter, keyed by its type name. CreateInstance builds instances
 * from that registry and passes this collection to their constructor. LoadRecentTransmitters
 * rebuilds the list from the settings XML and gives each transmitter the single shared com server,
 * and SaveRecentTransmitters writes the list back. Each transmitter's Index is expected to equal
 * its list position, which ActiveTransmitter relies on.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using System.Linq;

namespace TelsaVan
{
	/// <summary>
	/// Because the class derives from List, the list position serves as each transmitter's index,
	/// and Reindex restores that after insertions or removals.
	/// </summary>
	public class WSD9Transmitters : List<IWSD9Transmitter>
	{
		/// <summary>
		/// The keys are the values of Type.ToString(), for example "Namespace.Class".
		/// CreateInstance(int) counts positions in the order these keys are enumerated.
		/// </summary>
		private Dictionary<string, Type> mAvailableTxms;
		private WSD9AsyncCom mComServer;
		private string mPlugInPath = String.Empty;

		/// <summary>
		/// Leaves the com server and type registry null, so Simulation, IsAvailable and
		/// GetDisplayList throw until they are set.
		/// </summary>
		public WSD9Transmitters()
		{
		}

		/// <summary>
		/// The com server must exist before Simulation is assigned, because that property forwards
		/// to it.
		/// </summary>
		public WSD9Transmitters(String appStartupPath, bool simulation)
		{
			mComServer = new WSD9AsyncCom();
			this.Simulation = simulation;
			GetPlugIns(appStartupPath);
		}

		/// <summary>
		/// Returns the number of types registered during this call, while entries from earlier
		/// calls are kept.
		/// </summary>
		public int GetPlugIns(String txmPlugInPath)
		{
			mPlugInPath = txmPlugInPath;

			int count = 0;

			if (mAvailableTxms == null)
				mAvailableTxms = new Dictionary<string, Type>();

			// If the folder does not exist, Directory.GetFiles throws, and no handler here catches
			// that exception.
			var availableTransmitters = Directory.GetFiles(txmPlugInPath);

			foreach (var file in availableTransmitters)
			{
				FileInfo fi = new FileInfo(file);
				// The comparison is ordinal, so a file ending in ".DLL" is skipped.
				if (fi.Extension.Equals(".dll"))
				{
					try
					{
						Assembly Asm = Assembly.LoadFrom(fi.FullName);
						// GetTypes throws ReflectionTypeLoadException before the loop begins, so
						// nothing from such an assembly gets registered.
						foreach (Type TestType in Asm.GetTypes())
						{
							//Make sure it is a public class.
							//Make sure it is NOT an abstract class.
							//Make sure it is the right subclass.
							if (TestType.IsPublic && !TestType.IsAbstract &&
									(TestType.GetInterface("TelsaVan.IWSD9Transmitter", true) != null))
							{
								// Dictionary.Add throws ArgumentException if this key is already
								// registered, for example when the same folder is scanned twice,
								// and that exception is not caught here.
								var key = TestType.ToString();

								mAvailableTxms.Add(key, Asm.GetType(key));
								count++;
							}
						}
					}
					catch (ReflectionTypeLoadException ex)
					{
						// A dialog lists the main message and every loader message, and then the
						// scan moves on to the next file.
						StringBuilder errors = new StringBuilder();

						errors.AppendLine(ex.Message);

						foreach (var le in ex.LoaderExceptions)
						{
							errors.AppendLine(le.Message);
						}

						MessageBox.Show(errors.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
					catch (BadImageFormatException)
					{
						// Native or unreadable libraries are not plug-ins and are skipped.
					}
					catch (FileLoadException)
					{
						// Libraries that cannot be loaded are skipped.
					}
				}
			}

			return count;
		}

		public IWSD9Transmitter CreateInstance(string txmTypeName)
		{
			IWSD9Transmitter txm = null;

			if ((mAvailableTxms != null) && mAvailableTxms.Keys.Contains(txmTypeName))
			{
				// Activator needs a public constructor that accepts this collection, otherwise it
				// throws. Touching ComServer here throws if it was never set.
				txm = (IWSD9Transmitter)Activator.CreateInstance(mAvailableTxms[txmTypeName], this);
				ComServer.Simulation = this.Simulation;

				// The transmitter switches to the configured UI culture only when its localizer
				// has that language, and otherwise keeps its default.
				if (txm.Localizer.Languages.Contains(txm.Settings.UICultureName))
					txm.Localizer.Languages.ActiveLanguageID = txm.Settings.UICultureName;
			}

			return txm;
		}

		/// <summary>
		/// Returns null when the index is negative or past the number of registered types. Unlike
		/// the string overload, this one does not switch the language.
		/// </summary>
		public IWSD9Transmitter CreateInstance(int txmTypeIndex)
		{
			IWSD9Transmitter txm = null;

			if (mAvailableTxms != null)
			{
				int i = 0;

				foreach (string key in mAvailableTxms.Keys)
				{
					if (i == txmTypeIndex)
					{
						txm = (IWSD9Transmitter)Activator.CreateInstance(mAvailableTxms[key], this);
						ComServer.Simulation = this.Simulation;
						break;
					}

					i++;
				}
			}

			return txm;
		}

		/// <summary>
		/// Creates a throwaway instance of every registered type just to read its display name.
		/// ValueMember holds the registry key, which CreateInstance(string) accepts.
		/// </summary>
		public WSD9TransmitterList GetDisplayList()
		{
			WSD9TransmitterList list = new WSD9TransmitterList();

			foreach (string txmTypeName in mAvailableTxms.Keys)
			{
				IWSD9Transmitter txm = this.CreateInstance(txmTypeName);
				WSD9TransmitterListEntry entry = new WSD9TransmitterListEntry(txm.TxmTypeDisplayName, txmTypeName);
				list.Add(entry);

				entry = null;
			}

			return list;
		}

		/// <summary>
		/// retrieves the transmitter via his Index
		/// </summary>
		public IWSD9Transmitter GetTransmitter(int txmID)
		{
			// This looks up by list position, not by the Index property.
			IWSD9Transmitter txm = null;

			if ((txmID > -1) && (txmID < this.Count))
				txm = this[txmID];

			return txm;
		}

		/// <summary>
		/// retrieves the (first) transmitter via is Type Name
		/// </summary>
		public IWSD9Transmitter GetTransmitter(string txmTypeName)
		{
			// Returns the first match in list order, or null when no transmitter has that type.
			IWSD9Transmitter txm = null;

			var txmList = from s in this
						  where s.TxmTypeName == txmTypeName
						  select s;

			if (txmList != null)
			{
				var txms = txmList.ToList();

				if (txms.Count > 0)
					txm = txms[0];
			}

			return txm;
		}

		public int GetTransmitterCount(string txmTypeName)
		{
			int count = 0;

			var txmList = from s in this
						  where s.TxmTypeName == txmTypeName
						  select s;

			if (txmList != null)
			{
				var txms = txmList.ToList();

				count = txms.Count;
			}

			return count;
		}

		/// <summary>
		/// Every transmitter whose Index matches becomes active and all others are deactivated. If
		/// nothing matches, all become inactive and the method returns false.
		/// </summary>
		public bool SetActiveTxm(int txmIndex)
		{
			bool result = false;

			foreach (IWSD9Transmitter txm in this)
			{
				if (txm.Index == txmIndex)
				{
					result = true;
					txm.Active = true;
				}
				else
				{
					txm.Active = false;
				}
			}

			return result;
		}

		/// <summary>
		/// Call this after inserting or removing transmitters, because ActiveTransmitter indexes
		/// the list with a transmitter's Index.
		/// </summary>
		public void Reindex()
		{
			for (int i = 0; i < this.Count; i++)
			{
				this[i].Index = i;
			}
		}

		public List<IWSD9Transmitter> GetChangedList()
		{
			List<IWSD9Transmitter> txmlistChanged = new List<IWSD9Transmitter>();

			for (int i = 0; i < this.Count; i++)
			{
				if (this[i].Changed == true)
					txmlistChanged.Add(this[i]);
			}

			return txmlistChanged;
		}

		public List<IWSD9Transmitter> GetBackupList()
		{
			List<IWSD9Transmitter> backupList = new List<IWSD9Transmitter>();

			for (int i = 0; i < this.Count; i++)
			{
				if (this[i].IsConfigurationChanged() == true)
					backupList.Add(this[i]);
			}

			return backupList;
		}

		public bool IsValidCommunicationAddress(IWSD9Transmitter transmitter)
		{
			// The transmitter itself is skipped by reference, and every other transmitter is
			// compared. An empty list always yields true.
			bool isValid = true;

			foreach (IWSD9Transmitter currTxm in this)
			{
				if (currTxm == transmitter)
					continue;

				if (currTxm.ComAddress == transmitter.ComAddress)
				{
					isValid = false;
					break;
				}
			}

			return isValid;
		}

		/// <summary>
		/// The search starts at the larger of the minimum and the current address, so free
		/// addresses below the current one are never offered. For example, with min 1, current 5,
		/// others at 5 and 6 and max 7, the search tries 5 and 6 and returns 7. If no address is
		/// free, the result is -1.
		/// </summary>
		public int GetFirstValidCommunicationAddress(IWSD9Transmitter transmitter)
		{
			int firstValidCommunicationAddress = -1;

			if (transmitter == null)
				return firstValidCommunicationAddress;

			int startAddr = Math.Max(transmitter.GetCommAddressMin(), transmitter.ComAddress);
			int endAddr = transmitter.GetCommAddressMax();

			// Address 0 is never returned. With min 0 and current 0, the search starts at 1.
			if (startAddr == 0)
				startAddr++;

			for (int i = startAddr; i <= endAddr; i++)
			{
				bool AddressFoundInEnum = false;

				foreach (IWSD9Transmitter currTxm in this)
				{
					if (currTxm == transmitter)
						continue;

					if (i == currTxm.ComAddress)
					{
						AddressFoundInEnum = true;
						break;
					}
				}

				if (!AddressFoundInEnum)
				{
					firstValidCommunicationAddress = i;
					break;
				}
			}

			return firstValidCommunicationAddress;
		}

		public void ClearBelongsToItemList()
		{
			for (int i = 0; i < this.Count; i++)
			{
				this[i].BelongsToItemList = false;
			}
		}


		public Dictionary<string, Type> AvailableTransmitters
		{
			get { return mAvailableTxms; }
		}

		public bool IsAvailable(string txmTypeName)
		{
			bool value = mAvailableTxms.Keys.Contains(txmTypeName);

			return value;
		}

		/// <summary>
		/// Returns the Index of the first active transmitter in list order, or -1 when none is
		/// active. The setter works like SetActiveTxm but does not report a result.
		/// </summary>
		public int ActiveTransmitterID
		{
			get
			{
				int index = -1;

				foreach (IWSD9Transmitter transmitter in this)
				{
					if (transmitter.Active == true)
					{
						index = transmitter.Index;
						break;
					}
				}

				return index;
			}
			set
			{

				foreach (IWSD9Transmitter transmitter in this)
				{
					if (transmitter.Index == value)
						transmitter.Active = true;
					else
						transmitter.Active = false;
				}

			}
		}

		public IWSD9Transmitter ActiveTransmitter
		{
			get
			{
				// A returned ID outside the list range yields null rather than throwing.
				int i = this.ActiveTransmitterID;

				if ((i > -1) && (i < this.Count))
					return this[i];

				return null;
			}
		}

		public WSD9AsyncCom ComServer
		{
			get { return mComServer; }
			set { mComServer = value; }
		}

		public string ErrorMessage { get; set; }

		public bool Changed
		{
			// An empty list reports false. The setter pushes the value to every transmitter.
			get
			{
				bool changed = false;

				foreach (IWSD9Transmitter txm in this)
				{
					changed |= txm.Changed;
				}

				return changed;
			}
			set
			{
				foreach (IWSD9Transmitter txm in this)
				{
					txm.Changed = value;
				}
			}
		}

		/// <summary>
		/// Both accessors throw when the com server is null, as it is after the parameterless
		/// constructor.
		/// </summary>
		public bool Simulation
		{
			get { return mComServer.Simulation; }
			set { mComServer.Simulation = value; }
		}

		/// <summary>
		/// Returns how many transmitters were switched, while transmitters without that language
		/// keep their current one.
		/// </summary>
		public int ChangeLocalization(String languageID)
		{
			int count = 0;

			foreach (IWSD9Transmitter txm in this)
			{
				if (txm.Localizer.Languages.Contains(languageID))
				{
					txm.Localizer.Languages.ActiveLanguageID = languageID;
					txm.LocalizeTxmConfigFile();

					count++;
				}
			}

			return count;
		}

		public bool LoadRecentTransmitters(WSD9Settings settings)
		{
			// The result reflects only the last Load() attempted and stays true when no node
			// qualifies. Earlier failures show up only in ErrorMessage.
			bool success = true;

			if (settings == null)
				return false;

			XmlDocument doc = settings.Document;

			if (doc.DocumentElement == null)
				return false;

			// The existing list is discarded, even when the settings turn out to contain no
			// transmitters.
			if (this.Count > 0)
				this.Clear();

			String xpath = @"Settings/RecentTransmitters/TXM";
			XmlNodeList nodes = WSD9Xml.GetNodes(doc, xpath);
			bool activeTxmAlreadyFound = false;

			ErrorMessage = String.Empty;

			foreach (XmlNode node in nodes)
			{

				// A missing attribute makes the indexer return null, so reading Value throws here
				// and likewise for Name, ComAddress, Port, Baud, Protocol and Active. Types that
				// are not registered are skipped without any message.
				string txmTypeName = node.Attributes["TxmType"].Value;

				if (IsAvailable(txmTypeName))
				{
					IWSD9Transmitter txm = this.CreateInstance(txmTypeName);

					txm.Title = node.Attributes["Name"].Value;
					txm.ComAddress = WSD9Utility.lsCInt(node.Attributes["ComAddress"].Value);
					txm.ComPort = node.Attributes["Port"].Value;
					txm.BaudRate = WSD9Utility.lsCInt(node.Attributes["Baud"].Value);
					int protocol = WSD9Utility.lsCInt(node.Attributes["Protocol"].Value);
					txm.Protocols.Active = txm.Protocols.GetProtocol(protocol);

					// The one variable is reused for Parity, Endianness and StopBits. Parity keeps
					// the transmitter's default when the attribute is absent, Endianness falls
					// back to BigEndian, and StopBits falls back to One.
					XmlNode endianess = node.Attributes["Parity"];
					if (endianess != null)
						txm.Parity = (ComParity)WSD9Utility.lsCInt(endianess.Value);

					endianess = node.Attributes["Endianness"];
					if (endianess != null)
						txm.Endianness = (ComEndianness)WSD9Utility.lsCInt(endianess.Value);
					else
						txm.Endianness = ComEndianness.BigEndian;


					endianess = node.Attributes["StopBits"];
					if (endianess == null)
						txm.ComStopBits = System.IO.Ports.StopBits.One;
					else
						txm.ComStopBits = (System.IO.Ports.StopBits)(WSD9Utility.lsCInt(endianess.Value));

					//---------------------------------------------------------------
					// Ensure that only one transmitter is the active one!
					if (activeTxmAlreadyFound == true)
						txm.Active = false;
					else
					{
						txm.Active = WSD9Utility.lsCBool(node.Attributes["Active"].Value);
						activeTxmAlreadyFound = txm.Active;
					}
					//---------------------------------------------------------------
					txm.Index = this.Count;

					success = txm.Load();

					if (success == true)
					{
						txm.ComServer = this.mComServer;

						WSD9Utility.UnitSystemEnum sysOfUnits = WSD9Utility.UnitSystemEnum.Unknown;
						string unitSys = String.Empty;

						// Metric is used when the attribute is missing. Enum.Parse is
						// case-sensitive, so a value such as "metric" throws, the exception is
						// swallowed, and the items keep their current unit system.
						unitSys = WSD9Xml.GetAttributeValue(node, "UnitSystem", WSD9Utility.UnitSystemEnum.Metric.ToString());

						try
						{
							sysOfUnits = (WSD9Utility.UnitSystemEnum)Enum.Parse(typeof(WSD9Utility.UnitSystemEnum), unitSys);
							txm.Items.UnitSystem = sysOfUnits;
						}
						catch
						{ }

						txm.Changed = false;
						txm.Settings = settings;
						this.Add(txm);
					}
					else
					{
						// Each ignored transmitter appends its own line, and the lines are
						// separated by CR LF.
						if (ErrorMessage == String.Empty)
							ErrorMessage = String.Format("Transmitter ignored because the configuration file not found:{0}", txm.TxmConfigFileName);
						else
							ErrorMessage = ErrorMessage + String.Format("\r\n{0}", String.Format("Transmitter ignored because the configuration file not found:{0}", txm.TxmConfigFileName));
					}
				}
			}

			// Since Index equals list position here, ID 0 is the first loaded transmitter, and it
			// becomes active only when no saved entry was active.
			if (this.ActiveTransmitter == null)
				if (this.Count > 0)
					this.ActiveTransmitterID = 0;

			return success;
		}

		public bool SaveRecentTransmitters(XmlDocument settingsDoc)
		{
			if ((settingsDoc == null) || (settingsDoc.DocumentElement == null))
				return false;

			string nodeName = String.Empty;

			XmlNode recentTxmOrg = WSD9Xml.GetNode(settingsDoc, "Settings/RecentTransmitters");

			if (recentTxmOrg == null)
				recentTxmOrg = WSD9Xml.CreateNode(settingsDoc.DocumentElement, "RecentTransmitters");

			// RemoveAll removes both the child nodes and the attributes of RecentTransmitters
			// before one TXM node per transmitter is written.
			recentTxmOrg.RemoveAll();

			//---------------------------------------------------------------
			// Ensure that only one transmitter is the active one!

			bool activeTxmAlreadyFound = false;


			foreach (IWSD9Transmitter txm in this)
			{
				nodeName = "TXM";

				XmlNode resnode = WSD9Xml.CreateNode(WSD9Xml.GetNode(settingsDoc, "Settings/RecentTransmitters"), nodeName);

				WSD9Xml.CreateAttribute(resnode, "ID", txm.Index.ToString());
				WSD9Xml.CreateAttribute(resnode, "Name", txm.Title);
				// For non-generic types, the full name equals the Type.ToString() key used by the
				// registry, which lets LoadRecentTransmitters find the type again.
				WSD9Xml.CreateAttribute(resnode, "TxmType", txm.GetType().FullName);
				WSD9Xml.CreateAttribute(resnode, "ComAddress", txm.ComAddress.ToString());
				WSD9Xml.CreateAttribute(resnode, "Port", txm.ComPort);
				WSD9Xml.CreateAttribute(resnode, "Baud", txm.BaudRate.ToString());
				WSD9Xml.CreateAttribute(resnode, "Protocol", txm.Protocols.Active.Index.ToString());
				//----------------------------------------------------------
				WSD9Xml.CreateAttribute(resnode, "Parity", ((int)txm.Parity).ToString());
				WSD9Xml.CreateAttribute(resnode, "Endianness", ((int)txm.Endianness).ToString());
				WSD9Xml.CreateAttribute(resnode, "StopBits", ((int)txm.ComStopBits).ToString());
				//---------------------------------------------------------------
				// Ensure that only one transmitter is the active one!
				if (activeTxmAlreadyFound == true)
					txm.Active = false;
				else
					activeTxmAlreadyFound = txm.Active;
				//---------------------------------------------------------------
				WSD9Xml.CreateAttribute(resnode, "Active", txm.Active.ToString());
				WSD9Xml.CreateAttribute(resnode, "UnitSystem", txm.Items.UnitSystem.ToString());
			}

			return true;
		}

		/// <summary>
		/// Binds the display names to the registry keys for list controls.
		/// </summary>
		public class WSD9TransmitterList : List<WSD9TransmitterListEntry>
		{ }

		public class WSD9TransmitterListEntry
		{
			public WSD9TransmitterListEntry(String displayTypeName, String fullTypeName)
			{
				DisplayMember = displayTypeName;
				ValueMember = fullTypeName;
			}

			public String DisplayMember { get; set; }
			public String ValueMember { get; set; }
		}
	}
}
