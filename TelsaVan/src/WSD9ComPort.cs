/*
 * Keeps an ordered list of the serial ports the system reports, and can watch WMI for USB
 * controller devices being plugged in or removed so the list is refreshed and subscribers learn
 * which ports appeared or vanished. CheckPorts rebuilds the whole list from
 * SerialPort.GetPortNames, normalising each name to "COM" plus its leading digits and inserting in
 * ascending index order. A watcher event first diffs the fresh names against the current list,
 * then calls CheckPorts, and only then raises OnComPortsChanged with that diff. Both watcher
 * handlers share one lock, and failures go to OnError instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Text;
using System.IO.Ports;

namespace TelsaVan
{
    /// <summary>
    /// One serial port identified by name and numeric index; List.Contains in GetAddedComPorts
    /// relies on Equals, which needs both to match.
    /// </summary>
    public class WSD9ComPort : IEquatable<WSD9ComPort>
    {
        private string mPortName;
        private int mPortIndex;


        /// <summary>
        /// Derives the index by splitting on "COM" and parsing the first remaining piece: "COM7"
        /// gives ["7"] and index 7. A null or empty name, plain "COM", or a remainder that is not
        /// an int leaves the index at 0.
        /// </summary>
        public WSD9ComPort(string portName)
        {
            PortIndex = 0;
            PortName = portName;

            if (!String.IsNullOrEmpty(portName))
            {
                var comPortInfo = portName.Split(new String[] { "COM" }, StringSplitOptions.RemoveEmptyEntries);
                if (comPortInfo.Length >= 1)
                {
                    var portIndex = 0;
                    if (int.TryParse(comPortInfo[0], out portIndex))
                    {
                        PortIndex = portIndex;
                    }
                }
            }
        }
        /// <summary>
        /// Takes both values as given with no parsing; CheckPorts passes a name it has just built
        /// from the same index, so the two agree.
        /// </summary>
        public WSD9ComPort(string portName, int portIndex)
        {
            mPortName = portName;
            mPortIndex = portIndex;
            return;
        }

        public bool Equals(WSD9ComPort other)
        {
            return (PortIndex == other.PortIndex && mPortName.Equals(other.PortName));
        }

        public override string ToString()
        {
            return PortName;
        }

        public string PortName
        {
            get { return mPortName; }
            set { mPortName = value; }

        }
        public int PortIndex
        {
            get { return mPortIndex; }
            set { mPortIndex = value; }
        }



    }

    public class WSD9ComPorts : List<WSD9ComPort>
    {
        #region Events

        public class ComPortErrorArgs : EventArgs
        {
            public DateTime DateStamp = DateTime.Now;
            public string ErrorText = String.Empty;
        }
        /// <summary>
        /// For removals the ports are the objects from the list before CheckPorts rebuilt it; for
        /// additions they are new objects built from the reported names.
        /// </summary>
        public class ComPortsChangedArgs : EventArgs
        {
            /// <summary>
            /// Enumarete of changed com Ports
            /// </summary>
            public enum ChangeDirectionEnum
            {
                Added = 0,
                Removed = 1,

            }
            public ComPortsChangedArgs(List<WSD9ComPort> comPorts, ChangeDirectionEnum changeDirection)
            {
                ComPorts = comPorts;
                ChangeDirection = changeDirection;
            }

            /// <summary>
            /// Indicates that com port Added to system or removed from system.
            /// </summary>
            public ChangeDirectionEnum ChangeDirection { get; private set; }

            /// <summary>
            /// Changed com ports
            /// </summary>
            public List<WSD9ComPort> ComPorts { get; private set; }

            /// <summary>
            /// Joins the names in list order inside parentheses, e.g. "(COM1, COM3)"; an empty list
            /// gives "()".
            /// </summary>
            public string GetComPortNames()
            {
                StringBuilder sb = new StringBuilder();
                bool first = true;
                sb.Append("(");
                foreach (var cmp in ComPorts)
                {
                    if (first)
                    {
                        first = false;
                        sb.AppendFormat("{0}", cmp.PortName);
                    }
                    else
                    {

                        sb.AppendFormat(", {0}", cmp.PortName);
                    }

                }
                sb.Append(")");
                return sb.ToString();
            }

        }
        /// <summary>
        /// OnComPortsChanged is raised from a watcher handler while mPortsLock is held, so the next
        /// add or remove notification waits until subscribers return.
        /// </summary>
        public delegate void OnComPortsChangedEventHandler(object Sender, ComPortsChangedArgs args);
        public event OnComPortsChangedEventHandler OnComPortsChanged;
        public delegate void OnErrorEventHandler(object Sender, ComPortErrorArgs args);
        public event OnErrorEventHandler OnError;
        #endregion
        #region Constructors

        /// <summary>
        /// Because no OnError handler can be attached yet, a failure or an empty port set during
        /// this first check raises no event.
        /// </summary>
        public WSD9ComPorts(bool attachComPortWatcher = true)
        {

            this.CheckPorts();

            if (attachComPortWatcher)
                AttachSerialPortEvents();

        }


        #endregion
        #region Constants
        private const string errNoSerialPort = "This computer dose not have any Serial Port. Please run this appliction on a computer which has at least one serial port.";
        #endregion
        #region Event Handling Mechanisim

        /// <summary>
        /// Clears first and returns the new Count; after an exception the list keeps only what was
        /// inserted before the failure.
        /// </summary>
        public int CheckPorts()
        {
            try
            {
                string[] myPorts = System.IO.Ports.SerialPort.GetPortNames();


                this.Clear();
                if (myPorts.Length > 0)
                {
                    for (int i = 0; i < myPorts.Length; i++)
                    {
                        // "COM12x" splits to "12x", RemoveNotNumbers keeps "12", and the port is
                        // stored as "COM12" with index 12.
                        var comPortInfo = myPorts[i].Split(new String[] { "COM" }, StringSplitOptions.RemoveEmptyEntries);
                        if (comPortInfo.Length >= 1)
                        {
                            int portIndex = WSD9Utility.lsCInt(RemoveNotNumbers(comPortInfo[0]));
                            string portName = String.Format("COM{0:D}", portIndex);
                            if (portIndex > 0)
                            {
                                if (this.Count == 0)
                                {
                                    this.Add(new WSD9ComPort(portName, portIndex));
                                }
                                else
                                {
                                    bool added = false;
                                    int idx = 0;

                                    // Insertion sort: the port goes before the first larger index,
                                    // so 3 into [1, 4] lands at position 1; an equal index does
                                    // not stop the scan, so duplicates follow the existing entry.
                                    // The break after Insert matters, because continuing a foreach
                                    // over a changed list throws.
                                    foreach (var value in this)
                                    {
                                        if (portIndex < value.PortIndex)
                                        {
                                            this.Insert(idx, new WSD9ComPort(portName, portIndex));
                                            added = true;
                                            break;
                                        }
                                        idx++;
                                    }
                                    if (!added)
                                    {
                                        this.Add(new WSD9ComPort(portName, portIndex));
                                    }
                                }
                            }
                        }
                    }

                }
                else
                {
                    if (OnError != null)
                    {
                        var args = new ComPortErrorArgs();
                        args.ErrorText = errNoSerialPort;
                        OnError(this, args);
                    }
                }
            }
            catch (Exception ex)
            {
                if (OnError != null)
                {
                    var args = new ComPortErrorArgs();
                    args.ErrorText = ex.Message;
                    OnError(this, args);
                }
            }


            return Count;
        }

        /// <summary>
        /// Keeps digits from the start up to the first non-digit: "12ab3" gives "12", "ab3" gives
        /// an empty string.
        /// </summary>
        public string RemoveNotNumbers(string value)
        {
            var numbers = new StringBuilder();
            for (int i = 0; i < value.Length; i++)
            {
                var ch = value[i];
                if (ch < '0' || ch > '9')
                    break;
                numbers.Append(ch);
            }
            return numbers.ToString();
        }

        /// <summary>
        /// Same count: number of positions whose indices differ, 0 when identical. Different
        /// counts: this Count minus the other's, e.g. 3 against 2 gives 1 and 2 against 3 gives -1,
        /// without comparing indices.
        /// </summary>
        public int IsChanged(WSD9ComPorts comPorts)
        {
            int retValue = 0;

            if (this.Count == comPorts.Count)
            {
                for (int i = 0; i < this.Count; i++)
                {
                    if (this[i].PortIndex != comPorts[i].PortIndex)
                        ++retValue;
                }

            }
            else
            {
                retValue = Count - comPorts.Count; ;
            }

            return retValue;
        }

        /// <summary>
        /// "COM5" missing from [COM1, COM3] comes back as a new port with index 5; names already
        /// present by name and index are skipped.
        /// </summary>
        public List<WSD9ComPort> GetAddedComPorts(string[] comPorts)
        {
            var retValue = new List<WSD9ComPort>();

            foreach (var comPort in comPorts)
            {
                WSD9ComPort com = new WSD9ComPort(comPort);

                if (!this.Contains(com))
                {
                    retValue.Add(com);
                }

            }
            return retValue;
        }

        /// <summary>
        /// Searches only when fewer names are reported than the list holds, returning entries whose
        /// name is gone: list [COM1, COM3] with ["COM1"] gives [COM3]. With equal counts the result
        /// is empty even if names differ.
        /// </summary>
        public List<WSD9ComPort> GetRemovedComPorts(string[] comPorts)
        {
            var retValue = new List<WSD9ComPort>();

            if (comPorts.Length < this.Count)
            {
                foreach (var comPort in this)
                {
                    if (!comPorts.Contains(comPort.PortName))
                    {
                        retValue.Add(comPort);
                    }
                }
            }
            return retValue;
        }


        /// <summary>
        /// Two WMI watchers poll every 3 seconds for USB controller device instances being created
        /// or deleted, so any USB plug or unplug fires them and the handlers decide whether a
        /// serial port changed. Exceptions are swallowed, leaving one or both watchers missing and
        /// the list without automatic refresh.
        /// </summary>
        private void AttachSerialPortEvents()
        {
            try
            {
                WqlEventQuery query = new WqlEventQuery();

                query.EventClassName = "__InstanceCreationEvent";
                query.WithinInterval = new TimeSpan(0, 0, 3);
                query.Condition = "TargetInstance ISA 'Win32_USBControllerDevice'";
                mwe_creation = new ManagementEventWatcher(query);
                mwe_creation.EventArrived +=
                    new EventArrivedEventHandler(Mwe_creation_EventArrived);
                // Start listening for events
                mwe_creation.Start();


                query = new WqlEventQuery();
                query.EventClassName = "__InstanceDeletionEvent";
                query.WithinInterval = new TimeSpan(0, 0, 3);
                query.Condition = "TargetInstance ISA 'Win32_USBControllerDevice'  ";
                mwe_deletion = new ManagementEventWatcher(query);
                mwe_deletion.EventArrived += new EventArrivedEventHandler(Mwe_deletion_EventArrived);

                // Start listening for events
                mwe_deletion.Start();
            }
            catch
            {
            }
        }

        private void Mwe_deletion_EventArrived(object sender, EventArrivedEventArgs e)
        {
            lock (mPortsLock)
            {
                string[] comPorts = System.IO.Ports.SerialPort.GetPortNames();
                // The diff must come before CheckPorts; afterwards the list already matches the
                // system and nothing would be found.
                var newComPorts = GetRemovedComPorts(comPorts);
                if (newComPorts.Count > 0)
                {
                    CheckPorts();
                    if (OnComPortsChanged != null)
                    {
                        var args = new ComPortsChangedArgs(newComPorts, ComPortsChangedArgs.ChangeDirectionEnum.Removed);

                        OnComPortsChanged(this, args);

                    }
                }
            }

        }

        /// <summary>
        /// New Com Port added to system
        /// </summary>
        private void Mwe_creation_EventArrived(object sender, EventArrivedEventArgs e)
        {
            lock (mPortsLock)
            {
                // Compare the old com ports with new values
                string[] comPorts = System.IO.Ports.SerialPort.GetPortNames();
                // As in the deletion handler, the additions are found against the old list before
                // CheckPorts replaces it.
                var newComPorts = GetAddedComPorts(comPorts);
                if (newComPorts.Count > 0)
                {
                    CheckPorts();
                    if (OnComPortsChanged != null)
                    {
                        var args = new ComPortsChangedArgs(newComPorts, ComPortsChangedArgs.ChangeDirectionEnum.Added);

                        OnComPortsChanged(this, args);

                    }
                }
            }
        }

        /// <summary>
        /// A new delegate for the same method and target detaches the earlier subscription, since
        /// delegates compare by target and method; errors are ignored.
        /// </summary>
        public void RemoveSerialPortEvents()
        {
            try
            {
                if (mwe_creation != null)
                {
                    mwe_creation.Stop();
                    mwe_creation.EventArrived -= new EventArrivedEventHandler(Mwe_creation_EventArrived);
                }
                if (mwe_deletion != null)
                {
                    mwe_deletion.Stop();
                    mwe_deletion.EventArrived -= new EventArrivedEventHandler(Mwe_deletion_EventArrived);
                }
            }
            catch
            {
            }
        }


        #endregion

        #region Properties
        private ManagementEventWatcher mwe_creation;
        private ManagementEventWatcher mwe_deletion;
        /// <summary>
        /// Serialises the two watcher handlers so one diff-and-rebuild finishes before the other
        /// starts.
        /// </summary>
        private readonly object mPortsLock = new object();

        /// <summary>
        /// Reflects the list from the last CheckPorts, not whether any port is open or in use.
        /// </summary>
        public bool IsFreePorts
        {
            get
            {
                if (Count > 0)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Both counts query the system each time instead of reading the list, so they can differ
        /// from Count until the next CheckPorts.
        /// </summary>
        public int AvailablePortCount
        {
            get { return System.IO.Ports.SerialPort.GetPortNames().Length; }
        }

        public int InstalledPortCount
        {
            get { return System.IO.Ports.SerialPort.GetPortNames().Length; }
        }

        #endregion
    }


}
