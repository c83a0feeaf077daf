/*
 * Keeps weebit records in an in-memory table, loaded from an XML file beside the assembly, and
 * serves them over TCP and named pipes through one shared service instance. Reads turn table rows
 * into WeebitData objects. NewWeebit and UpdateWeebit change the table, write the whole table back
 * to the file with its schema, accept the changes, and then start a thread that calls DataChanged
 * on each subscriber listed at that moment. The subscriber list is shared between service calls
 * and publishing threads under a lock. Failures in loading or saving are sent as Alarm messages to
 * the module status service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Data;
using System.Diagnostics;
using System.Reflection;
using System.IO;
using System.Configuration;
using System.Threading;

namespace MelneTra.WeebitData
{
    [ServiceContract(Namespace = "http://MelneTra")]
    public interface IWeebitData
    {
        [OperationContract]
        WeebitData GetWeebit(string name);

        [OperationContract]
        WeebitData[] GetWeebits();

        [OperationContract]
        string[] GetWeebitNames();

        [OperationContract]
        bool UpdateWeebit(WeebitData weebit);

        [OperationContract]
        bool NewWeebit(WeebitData weebit);
    }

    /// <summary>
    /// Construction either leaves an open host or throws, so a constructed object always has a host
    /// for Dispose to close.
    /// </summary>
    public class WeebitDataSvcHost : IDisposable
    {
        ServiceHost host = null;
        WeebitDataSvc dataSvc = null;

        public WeebitDataSvcHost()
        {
            NetTcpBinding tcpBinding = new NetTcpBinding();
            NetNamedPipeBinding pipeBinding = new NetNamedPipeBinding();

            // The source is ensured before the try so that the catch below can write to it.
            if (!EventLog.SourceExists("MelneTra"))
                EventLog.CreateEventSource("MelneTra", "Application");

            try
            {
                // Passing an instance to ServiceHost needs InstanceContextMode.Single on the
                // service type, which WeebitDataSvc has; this one object serves every client.
                dataSvc = new WeebitDataSvc();
                // A missing app setting yields null, and the Uri constructor then throws; the
                // catch logs the error, aborts any host and rethrows.
                Uri baseTcp = new Uri(System.Configuration.ConfigurationManager.AppSettings["baseTcpWeebitData"]);
                Uri basePipe = new Uri(System.Configuration.ConfigurationManager.AppSettings["basePipeWeebitData"]);
                // The host gets one base address per scheme, a TCP one and a pipe one, matching
                // the two bindings below.
                host = new ServiceHost(dataSvc, new Uri[] { baseTcp, basePipe });
                host.AddServiceEndpoint(typeof(IWeebitData), tcpBinding, baseTcp);
                host.AddServiceEndpoint(typeof(IWeebitData), pipeBinding, basePipe);

                baseTcp = new Uri(System.Configuration.ConfigurationManager.AppSettings["baseTcpWeebitPub"]);
                basePipe = new Uri(System.Configuration.ConfigurationManager.AppSettings["basePipeWeebitPub"]);
                // The publish contract requires sessions and a callback, which both the TCP and
                // the named-pipe bindings support. Its endpoints get bindings of their own: Mono
                // opens one listener per binding object, so a shared one leaves this address closed.
                host.AddServiceEndpoint(typeof(IWeebitDataPub), new NetTcpBinding(), baseTcp);
                host.AddServiceEndpoint(typeof(IWeebitDataPub), new NetNamedPipeBinding(), basePipe);

                // A failure while building or opening the host is logged and thrown on, with the
                // host aborted, so the caller knows that nothing listens.
                host.Open();
            }
            catch (Exception e)
            {
                EventLog.WriteEntry("MelneTra", "WeebitDataSvc-Error:" + e.Message);
                if (host != null) host.Abort();
                throw;
            }
        }

        public void Dispose()
        {           
            host.Close();
        }
    }

    /// <summary>
    /// With one instance and WCF's default single concurrency, calls on dtData are handled one at a
    /// time; publishing threads run outside that, so subscribers needs its own lock.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class WeebitDataSvc : IWeebitData, IWeebitDataPub
    {
        /// <summary>
        /// Public so that PublishingThread can reach it; every shown read or write of it happens
        /// inside lock (subscribers).
        /// </summary>
        public List<IWeebitChangedHandler> subscribers = new List<IWeebitChangedHandler>();

        string moduleName = "WeebitData";
        /// <summary>
        /// Holds all records in memory; the file is only read at start-up and rewritten in full on
        /// each successful change.
        /// </summary>
        DataTable dtData = new DataTable("WeebitData");

        /// <summary>
        /// A load failure is reported as an alarm but not rethrown, so the service object is still
        /// built; an exception from the status client itself does leave the constructor.
        /// </summary>
        public WeebitDataSvc()
        {
            try
            {
                string pgmPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                if (File.Exists(pgmPath + "\\WeebitData.xml"))
                {
                    // The file is written with XmlWriteMode.WriteSchema, so reading it restores
                    // the columns, the auto-increment id and the primary key.
                    dtData.ReadXml(pgmPath + "\\WeebitData.xml");
                    // The rows read count as saved, so a failed change rejects only itself.
                    dtData.AcceptChanges();
                }
                else
                {
                    // Only for a missing file; an existing file that fails to read goes to the
                    // catch with the table left as ReadXml left it.
                    CreateTableSchema();
                }
            }
            catch
            {
                using (var clt = new ModuleStatusSvcClient())
                {
                    var msg = new StatusMsg();
                    msg.sender = moduleName;
                    msg.state = StateIndicator.Alarm;
                    msg.msg = "Failed to initialize Weebit data!";
                    clt.ProcessMessage(msg);
                }
            }
        }

        /// <summary>
        /// Returns null for a null or empty name or when no row matches. The returned Name is the
        /// argument, not the stored value, so with DataTable's default case-insensitive comparison
        /// a lookup of "abc" can return a row stored as "ABC" and still report "abc".
        /// </summary>
        public WeebitData GetWeebit(string name)
        {
            WeebitData wbt = null;

            if (!string.IsNullOrEmpty(name))
            {
                // Doubling quotes keeps the name a literal: O'Brien becomes the filter
                // name='O''Brien'.
                DataRow[] rows = dtData.Select("name='" + name.Replace("'", "''") + "'");

                if (rows.Length > 0)
                {
                    wbt = new WeebitData();
                    wbt.Name = name;
                    wbt.Description = Convert.ToString(rows[0]["description"]);
                    wbt.Length = Convert.ToSingle(rows[0]["length"]);
                    wbt.Width = Convert.ToSingle(rows[0]["width"]);
                    wbt.Height = Convert.ToSingle(rows[0]["height"]);
                    wbt.WeebitColor = Convert.ToInt32(rows[0]["color"]);
                    // Casting an int to an enum does not check its range, so a stored 7 comes back
                    // as WeebitType 7.
                    wbt.Type = (WeebitType)Convert.ToInt32(rows[0]["type"]);
                }
            }

            return wbt;
        }

        /// <summary>
        /// Builds one object per row, in table order; an empty table gives an empty array.
        /// </summary>
        public WeebitData[] GetWeebits()
        {
            List<WeebitData> wl = new List<WeebitData>();
            WeebitData wbt;

            foreach (DataRow row in dtData.Rows)
            {
                wbt = new WeebitData();
                wbt.Name = Convert.ToString(row["name"]);
                wbt.Description = Convert.ToString(row["description"]);
                wbt.Length = Convert.ToSingle(row["length"]);
                wbt.Width = Convert.ToSingle(row["width"]);
                wbt.Height = Convert.ToSingle(row["height"]);
                wbt.WeebitColor = Convert.ToInt32(row["color"]);
                wbt.Type = (WeebitType)Convert.ToInt32(row["type"]);
                wl.Add(wbt);
            }

            return wl.ToArray();
        }

        /// <summary>
        /// Names come back in table order, one per row.
        /// </summary>
        public string[] GetWeebitNames()
        {
            List<string> nl = new List<string>();           

            foreach (DataRow row in dtData.Rows)
            {
                nl.Add(Convert.ToString(row["name"]));
            }

            return nl.ToArray();
        }

        /// <summary>
        /// Returns true only after a matching row was changed and saved; returns false for null
        /// input, for no match and for any failure.
        /// </summary>
        public bool UpdateWeebit(WeebitData weebit)
        {
            bool retval = false;

            if (weebit == null)
                return retval;

            try
            {
                // A null Name searches for name='', which matches rows whose name is an empty
                // string.
                string filter = "name='" + (weebit.Name ?? string.Empty).Replace("'", "''") + "'";
                DataRow[] rows = dtData.Select(filter);

                // Only the first match is changed; the name column is unique under the schema from
                // CreateTableSchema.
                if (rows.Length > 0)
                {
                    rows[0]["description"] = weebit.Description;
                    rows[0]["length"] = weebit.Length;
                    rows[0]["width"] = weebit.Width;
                    rows[0]["height"] = weebit.Height;
                    rows[0]["color"] = weebit.WeebitColor;
                    rows[0]["type"] = (int)weebit.Type;
                    string pgmPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                    // Writing before AcceptChanges matters: if the write throws, the changes are
                    // still pending and RejectChanges in the catch can undo them.
                    dtData.WriteXml(pgmPath + "\\WeebitData.xml", XmlWriteMode.WriteSchema);
                    dtData.AcceptChanges();
                    retval = true;
                    // The constructor starts the thread and the object is not kept; this call
                    // returns without waiting for subscribers.
                    new PublishingThread(this);
                }
            }
            catch (Exception e)
            {
                // What the failed call changed in memory goes back to the saved state.
                dtData.RejectChanges();
                using (var clt = new ModuleStatusSvcClient())
                {
                    var msg = new StatusMsg();
                    msg.sender = moduleName;
                    msg.state = StateIndicator.Alarm;
                    msg.msg = "Failed to update Weebit data file. Error:" + e.Message;
                    clt.ProcessMessage(msg);
                }
            }
           
            return retval;
        }

        /// <summary>
        /// Returns true once the row is added and saved. With the schema from CreateTableSchema, a
        /// duplicate name breaks the unique constraint in Rows.Add, which ends in the catch, an
        /// alarm and false.
        /// </summary>
        public bool NewWeebit(WeebitData weebit)
        {
            bool retval = false;

            if (weebit == null)
                return retval;

            try
            {
                // The row takes the next auto-increment id: with seed 1 and step 1, the first row
                // gets 1 and the second gets 2.
                DataRow row = dtData.NewRow();
                row["name"] = weebit.Name;
                row["description"] = weebit.Description;
                row["length"] = weebit.Length;
                row["width"] = weebit.Width;
                row["height"] = weebit.Height;
                row["color"] = weebit.WeebitColor;
                row["type"] = (int)weebit.Type;
                // The row is added before the write; if WriteXml fails, the catch rejects it.
                dtData.Rows.Add(row);
                string pgmPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                dtData.WriteXml(pgmPath + "\\WeebitData.xml", XmlWriteMode.WriteSchema);
                dtData.AcceptChanges();
                retval = true;
                new PublishingThread(this);
            }

            catch (Exception e)
            {
                // What the failed call changed in memory goes back to the saved state.
                dtData.RejectChanges();
                using (var clt = new ModuleStatusSvcClient())
                {
                    var msg = new StatusMsg();
                    msg.sender = moduleName;
                    msg.state = StateIndicator.Alarm;
                    msg.msg = "Failed to update Weebit data file! Error:" + e.Message;
                    clt.ProcessMessage(msg);
                }
            }

            return retval;
        }

        /// <summary>
        /// Builds the schema used when no file exists: an auto-increment read-only id as primary
        /// key, a unique name, and typed value columns. Column order does not matter, since every
        /// access is by name.
        /// </summary>
        void CreateTableSchema()
        {
            DataColumn col = new DataColumn();
            col.DataType = System.Type.GetType("System.Int32");
            col.ColumnName = "id";
            col.ReadOnly = true;
            col.Unique = true;
            col.AutoIncrement = true;
            col.AutoIncrementSeed = 1;
            col.AutoIncrementStep = 1;
            dtData.Columns.Add(col);
            col = new DataColumn();
            col.DataType = System.Type.GetType("System.String");
            col.ColumnName = "name";
            col.ReadOnly = false;
            col.Unique = true;
            dtData.Columns.Add(col);
            col = new DataColumn();
            col.DataType = System.Type.GetType("System.String");
            col.ColumnName = "description";
            col.ReadOnly = false;
            col.Unique = false;
            dtData.Columns.Add(col);
            col = new DataColumn();
            col.DataType = System.Type.GetType("System.Single");
            col.ColumnName = "width";
            col.ReadOnly = false;
            col.Unique = false;
            dtData.Columns.Add(col);
            col = new DataColumn();
            col.DataType = System.Type.GetType("System.Single");
            col.ColumnName = "length";
            col.ReadOnly = false;
            col.Unique = false;
            dtData.Columns.Add(col);
            col = new DataColumn();
            col.DataType = System.Type.GetType("System.Single");
            col.ColumnName = "height";
            col.ReadOnly = false;
            col.Unique = false;
            dtData.Columns.Add(col);
            col = new DataColumn();
            col.DataType = System.Type.GetType("System.Int32");
            col.ColumnName = "color";
            col.ReadOnly = false;
            col.Unique = false;
            dtData.Columns.Add(col);
            col = new DataColumn();
            col.DataType = System.Type.GetType("System.Int32");
            col.ColumnName = "type";
            col.ReadOnly = false;
            col.Unique = false;
            dtData.Columns.Add(col);
            DataColumn[] PrimaryKeyColumns = new DataColumn[1];
            PrimaryKeyColumns[0] = dtData.Columns["id"];
            dtData.PrimaryKey = PrimaryKeyColumns;
        }

        /// <summary>
        /// Adds the callback channel of the calling session unless the list already holds it;
        /// Subscribe must come first, because it opens the session.
        /// </summary>
        public void Subscribe()
        {
            lock (subscribers)
            {
                IWeebitChangedHandler sub = OperationContext.Current.GetCallbackChannel<IWeebitChangedHandler>();

                if (!subscribers.Contains(sub))
                    subscribers.Add(sub);
            }
        }

        /// <summary>
        /// Removes each entry whose session id matches the caller's; as a terminating operation,
        /// this call also ends the session.
        /// </summary>
        public void Unsubscribe()
        {
            lock (subscribers)
            {
                IWeebitChangedHandler sub = OperationContext.Current.GetCallbackChannel<IWeebitChangedHandler>();

                // Mono's callback proxies don't equal even themselves, so the session tells which
                // subscriber this is.
                subscribers.RemoveAll(item => ((IContextChannel)item).SessionId == ((IContextChannel)sub).SessionId);
            }   
        }

        /// <summary>
        /// Each successful change gets its own thread, so two changes close together can notify
        /// subscribers at the same time.
        /// </summary>
        internal class PublishingThread
        {
            WeebitDataSvc parent;

            public PublishingThread(WeebitDataSvc parent)
            {
                this.parent = parent;
                // A new Thread is a foreground thread by default, so a running publish keeps the
                // process alive until it finishes.
                var thread = new Thread(Publish);
                thread.Start();
            }

            private void Publish()
            {
                List<IWeebitChangedHandler> removelist = new List<IWeebitChangedHandler>();
                IWeebitChangedHandler[] current;

                // The callbacks run on a copy, outside the lock, so a slow subscriber does not
                // hold up Subscribe and Unsubscribe.
                lock (parent.subscribers)
                    current = parent.subscribers.ToArray();

                foreach (IWeebitChangedHandler handler in current)
                {
                    try
                    {
                        // DataChanged is one-way, so an exception here comes from sending on the
                        // channel, not from the subscriber's handler.
                        handler.DataChanged();
                    }
                    catch (Exception)
                    {
                        // A subscriber whose callback throws is collected here and removed
                        // after the loop, under the lock.
                        removelist.Add(handler);
                    }
                }

                lock (parent.subscribers)
                    foreach (IWeebitChangedHandler handler in removelist)
                        parent.subscribers.Remove(handler);
            }            
        }      
    }

    /// <summary>
    /// Stored as its int value in the type column: Standard as 1, Custom as 2.
    /// </summary>
    public enum WeebitType { Standard = 1, Custom = 2}

    /// <summary>
    /// Carries one record over the wire; the table's id column is not part of it, so clients find
    /// records by Name.
    /// </summary>
    [DataContract(Namespace = "http://MelneTra")]
    public class WeebitData
    {
        [DataMember]
        public string Name;
        [DataMember]
        public string Description;
        [DataMember]
        public System.Single Length;
        [DataMember]
        public System.Single Width;
        [DataMember]
        public System.Single Height;
        [DataMember]
        public int WeebitColor;
        [DataMember]
        public WeebitType Type;
    }
}
