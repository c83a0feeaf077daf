using System;
using System.IO;
using System.Collections.Generic;
using System.Configuration;
using System.Reflection;
using System.Diagnostics;
using System.ServiceModel;
using System.Runtime.Serialization;
using System.Data;
using MelneTra;

namespace MelneTra.TelderoData
{
    /// <summary>
    /// Hosts one shared TelderoDataSvc instance over TCP and named pipes. Failures while starting
    /// are written to the Application event log and thrown to the caller.
    /// </summary>
    public class TelderoDataSvcHost : IDisposable
    {
        private ServiceHost host = null;

        public TelderoDataSvcHost()
        {
            // Setup the iipc bindings
            NetTcpBinding netTcpTelderoDataSvcBnd = new NetTcpBinding();
            NetNamedPipeBinding netPipeTelderoDataSvcBnd = new NetNamedPipeBinding();

            // Creating an event source needs administrative rights, and this runs outside the try,
            // so an exception here escapes the constructor.
            if (!EventLog.SourceExists("MelneTra")) EventLog.CreateEventSource("MelneTra", "Application");

            try
            {
                // Create the data service instance
                dataSvc = new TelderoDataSvc();

                // Both addresses come from the appSettings keys baseTcpTelderoData and
                // basePipeTelderoData. A missing key gives a null string and the Uri constructor
                // throws, which lands in the catch below.
                Uri baseTcpTelderoDataSvcAddress = new Uri(ConfigurationManager.AppSettings["baseTcpTelderoData"]);
                Uri basePipeTelderoDataSvcAddress = new Uri(ConfigurationManager.AppSettings["basePipeTelderoData"]);

                // Passing an instance requires the InstanceContextMode.Single behavior on
                // TelderoDataSvc; every client call shares this one object and its DataSet.
                host = new ServiceHost(dataSvc, new Uri[] { baseTcpTelderoDataSvcAddress, basePipeTelderoDataSvcAddress });

                // Add it's endpoint(s)
                host.AddServiceEndpoint(typeof(ITelderoData), netTcpTelderoDataSvcBnd, baseTcpTelderoDataSvcAddress);
                host.AddServiceEndpoint(typeof(ITelderoData), netPipeTelderoDataSvcBnd, basePipeTelderoDataSvcAddress);

                // Opening fails if the ports or pipe names are already in use. The message is
                // logged, the host aborted and the error thrown on.
                host.Open();
            }
            catch (Exception ex)
            {
                EventLog.WriteEntry("MelneTra", "TelderoDataSvc-Error:" + ex.Message);
                if (host != null) host.Abort();
                throw;
            }

        }

        private TelderoDataSvc dataSvc = null;

        #region IDisposable Members

        /// <summary>
        /// Closes the host, so its port and pipe are free again.
        /// </summary>
        public void Dispose()
        {
            host.Close();
        }

        #endregion
    }
}

namespace MelneTra.TelderoData
{
    [DataContract(Namespace = "http://MelneTra")]
    public class TelderoItem
    {
        [DataMember()]
        public int ID;
        [DataMember()]
        public string WeebitName;
        [DataMember()]
        public float CenterX;
        [DataMember()]
        public float CenterY;
        [DataMember()]
        public bool IsRotated;
    }

    [DataContract(Namespace = "http://MelneTra")]
    public class TelderoData
    {
        [DataMember()]
        public string Name;
        [DataMember()]
        public string Description;
        [DataMember()]
        public TelderoItem[] Recipe;
    }

    /// <summary>
    /// A single instance holds the whole recipe store in memory and rewrites the XML file after
    /// each successful change.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class TelderoDataSvc : ITelderoData
    {
        private string moduleName = "TelderoData";

        private DataSet dsData = new DataSet("TelderoData");

        /// <summary>
        /// An existing TelderoData.xml beside the executable is loaded as is. Without one, empty
        /// tables are built, and the file is first created by a successful update or add.
        /// </summary>
        public TelderoDataSvc()
        {
            try
            {
                // Read the current definitions from the xml
                string exePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                if(File.Exists(exePath + @"\TelderoData.xml"))
                {
                    // Column types and keys come from the schema saved in the file by WriteXml
                    // with WriteSchema. A file without that schema would load every column as a
                    // string.
                    dsData.ReadXml(exePath + @"\TelderoData.xml");
                    // The rows read count as saved, so a failed change rejects only itself.
                    dsData.AcceptChanges();
                }
                else
                {
                    CreateTableSchema();
                }
            }
            catch (Exception ex)
            {
                // Failures are sent to the module-status monitor and not thrown, so the service
                // still starts even if the tables are missing. Calls then fail when they look up
                // Weebles or TelderoItems.
                using (ModuleStatusSvcClient modstatus = new ModuleStatusSvcClient())
                {
                    StatusMsg msg = new StatusMsg();
                    msg.sender = moduleName;
                    msg.state = StateIndicator.Alarm;
                    msg.msg = "Failed to initialize Teldero data! Error:" + ex.Message;
                    modstatus.ProcessMessage(msg);
                }
            }
        }

        #region TelderoData methods

        /// <summary>
        /// Returns null for a null or empty name or an unknown name, otherwise the teldero with
        /// every item linked to it.
        /// </summary>
        public TelderoData GetTeldero(string name)
        {
            TelderoData wdat = null;

            // Get the selected teldero
            if (!string.IsNullOrEmpty(name))
            {
                // Single quotes are doubled so a name like O'Neil stays a valid filter literal.
                // For example, O'Neil becomes name='O''Neil'.
                DataRow[] selected = dsData.Tables["Weebles"].Select("name='" + name.Replace("'", "''") + "'");

                if (selected.Length > 0)
                {
                    // Create the teldero
                    wdat = new TelderoData();

                    // Pop it's name
                    wdat.Name = name;

                    // Pop it's desc
                    wdat.Description = Convert.ToString(selected[0]["description"]);

                    // Now get its items into our collection:
                    List<TelderoItem> itemsList = new List<TelderoItem>();

                    // Items are matched by the numeric weebleid, never by name, so renaming a
                    // teldero would not orphan its items.
                    DataRow[] wbItems = dsData.Tables["TelderoItems"].Select("weebleid=" + Convert.ToInt32(selected[0]["id"]).ToString());

                    foreach (DataRow dr in wbItems)
                    {
                        TelderoItem wdItem = new TelderoItem();
                        wdItem.ID = Convert.ToInt32(dr["id"]);
                        wdItem.WeebitName = Convert.ToString(dr["weebitname"]);
                        wdItem.CenterX = Convert.ToSingle(dr["centerx"]);
                        wdItem.CenterY = Convert.ToSingle(dr["centery"]);
                        wdItem.IsRotated = Convert.ToBoolean(dr["isrotated"]);

                        itemsList.Add(wdItem);
                    }

                    // Pin recipe onto teldero
                    wdat.Recipe = itemsList.ToArray();

                }
            }

            return wdat;
        }

        /// <summary>
        /// Builds every teldero with its items. Each teldero runs its own Select over TelderoItems, so
        /// the cost grows with weebles times items.
        /// </summary>
        public TelderoData[] GetWeebles()
        {
            List<TelderoData> weeblesList = new List<TelderoData>();

            // Step through all the Weebles in the dataset
            foreach (DataRow dr in dsData.Tables["Weebles"].Rows)
            {
                // make a Teldero object
                TelderoData wdat = new TelderoData();

                // Get its name
                wdat.Name = Convert.ToString(dr["name"]);

                // Get its description
                wdat.Description = Convert.ToString(dr["description"]);

                // Now get its items into our collection:
                List<TelderoItem> itemsList = new List<TelderoItem>();

                DataRow[] wbItems = dsData.Tables["TelderoItems"].Select("weebleid=" + Convert.ToInt32(dr["id"]).ToString());

                foreach (DataRow wdr in wbItems)
                {
                    TelderoItem wdItem = new TelderoItem();
                    wdItem.ID = Convert.ToInt32(wdr["id"]);
                    wdItem.WeebitName = Convert.ToString(wdr["weebitname"]);
                    wdItem.CenterX = Convert.ToSingle(wdr["centerx"]);
                    wdItem.CenterY = Convert.ToSingle(wdr["centery"]);
                    wdItem.IsRotated = Convert.ToBoolean(wdr["isrotated"]);

                    itemsList.Add(wdItem);
                }

                // Pin recipe onto teldero
                wdat.Recipe = itemsList.ToArray();

                // Add this teldero to our result list
                weeblesList.Add(wdat);
            }

            return weeblesList.ToArray();
        }

        public string[] GetTelderoNames()
        {
            List<string> telderoNames = new List<string>();

            // Step through all the Weebles in the dataset
            foreach (DataRow dr in dsData.Tables["Weebles"].Rows)
            {
                telderoNames.Add(Convert.ToString(dr["name"]));
            }

            return telderoNames.ToArray();
        }

        /// <summary>
        /// Returns false for null input or an unknown name. Only the description and existing items
        /// by ID are changed. Items are neither added nor removed, and the name itself is never
        /// changed.
        /// </summary>
        public bool UpdateTeldero(TelderoData teldero)
        {
            bool ok = false;

            if (teldero == null) return ok;

            try
            {
                // A null name is treated as empty, which will match only a row whose name is an
                // empty string.
                string expr = "name='" + (teldero.Name ?? string.Empty).Replace("'", "''") + "'";

                DataRow[] selected = dsData.Tables["Weebles"].Select(expr);

                if (selected.Length > 0)
                {
                    // Teldero record exists so update:
                    selected[0]["description"] = teldero.Description;

                    // Compare current recipe with update
                    foreach (TelderoItem witem in teldero.Recipe)
                    {
                        // Each ID is looked up in the whole items table, not only under this
                        // teldero, so an ID from another teldero is changed too. An unknown ID
                        // leaves selitems empty and throws into the catch.
                        DataRow[] selitems = dsData.Tables["TelderoItems"].Select("id=" + witem.ID.ToString());

                        selitems[0]["isrotated"] = witem.IsRotated;
                        selitems[0]["weebitname"] = witem.WeebitName;
                        selitems[0]["centerx"] = witem.CenterX;
                        selitems[0]["centery"] = witem.CenterY;
                    }

                    // Save changes
                    string exePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                    // If a later item or this write fails, the catch rejects the changes made
                    // to earlier rows, so the memory and the file stay alike.
                    dsData.WriteXml(exePath + @"\TelderoData.xml", XmlWriteMode.WriteSchema);
                    dsData.AcceptChanges();

                    ok = true;
                }
            }
            catch (Exception ex)
            {
                // What the failed call changed in memory goes back to the saved state.
                dsData.RejectChanges();
                using (ModuleStatusSvcClient modstatus = new ModuleStatusSvcClient())
                {
                    StatusMsg msg = new StatusMsg();
                    msg.sender = moduleName;
                    msg.state = StateIndicator.Alarm;
                    msg.msg = "Failed to update Teldero data file. Error:" + ex.Message;
                    modstatus.ProcessMessage(msg);
                }
            }

            return ok;
        }

        /// <summary>
        /// Adds a teldero and its items and then saves the file. A duplicate name breaks the unique
        /// constraint and ends in the catch with a return of false.
        /// </summary>
        public bool NewTeldero(TelderoData teldero)
        {
            bool ok = false;

            if (teldero == null) return ok;

            try
            {
                // The id is assigned by AutoIncrement when the row is created, so it is already
                // set when the items copy it.
                DataRow dr = dsData.Tables["Weebles"].NewRow();

                dr["name"] = teldero.Name;
                dr["description"] = teldero.Description;

                // If Recipe is null, the loop throws after this row is added; the catch then
                // rejects the row and its items, and the file is not written.
                dsData.Tables["Weebles"].Rows.Add(dr);

                // Add recipe items
                foreach (TelderoItem wdat in teldero.Recipe)
                {
                    DataRow wr = dsData.Tables["TelderoItems"].NewRow();

                    // Any item ID the caller sends is ignored, because the items table gives new
                    // IDs.
                    wr["weebleid"] = dr["id"];
                    wr["weebitname"] = wdat.WeebitName;
                    wr["isrotated"] = wdat.IsRotated;
                    wr["centerx"] = wdat.CenterX;
                    wr["centery"] = wdat.CenterY;

                    dsData.Tables["TelderoItems"].Rows.Add(wr);
                }

                string exePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                dsData.WriteXml(exePath + @"\TelderoData.xml", XmlWriteMode.WriteSchema);
                dsData.AcceptChanges();

                ok = true;
            }
            catch (Exception ex)
            {
                // What the failed call changed in memory goes back to the saved state.
                dsData.RejectChanges();
                using (ModuleStatusSvcClient modstatus = new ModuleStatusSvcClient())
                {
                    StatusMsg msg = new StatusMsg();
                    msg.sender = moduleName;
                    msg.state = StateIndicator.Alarm;
                    msg.msg = "Failed to update Teldero data file! Error:" + ex.Message;
                    modstatus.ProcessMessage(msg);
                }
            }

            return ok;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Builds the empty schema used when there is no data file. Both tables must exist before
        /// the relation can link them.
        /// </summary>
        private void CreateTableSchema()
        {
            CreateWeeblesTable();

            CreateTelderoItemsTable();

            // Create a relation between both
            DataColumn pcol = dsData.Tables["Weebles"].Columns["id"];
            DataColumn ccol = dsData.Tables["TelderoItems"].Columns["weebleid"];

            // The relation adds a foreign-key constraint, so an item whose weebleid has no
            // matching teldero is rejected.
            DataRelation drel = new DataRelation("Teldero2Items", pcol, ccol);

            dsData.Tables["TelderoItems"].ParentRelations.Add(drel);
        }

        private void CreateWeeblesTable()
        {
            DataTable dtTeldero = new DataTable("Weebles");

            // Column #1
            DataColumn column = new DataColumn();
            // Ids start at 1 and grow by 1. They are read-only so callers cannot set them.
            column.DataType = System.Type.GetType("System.Int32");
            column.ColumnName = "id";
            column.ReadOnly = true;
            column.Unique = true;
            column.AutoIncrement = true;
            column.AutoIncrementSeed = 1;
            column.AutoIncrementStep = 1;

            // Add column to the DataColumnCollection.
            dtTeldero.Columns.Add(column);

            // Column #2
            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = "name";
            column.ReadOnly = false;
            // Names are unique, which GetTeldero and UpdateTeldero rely on when they take only the
            // first match.
            column.Unique = true;

            // Add column to the DataColumnCollection.
            dtTeldero.Columns.Add(column);

            // Column #3
            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = "description";
            column.ReadOnly = false;
            column.Unique = false;

            // Add column to the DataColumnCollection.
            dtTeldero.Columns.Add(column);

            // Make the id column the primary key column.
            DataColumn[] PrimaryKeyColumns = new DataColumn[1];
            PrimaryKeyColumns[0] = dtTeldero.Columns["id"];
            dtTeldero.PrimaryKey = PrimaryKeyColumns;

            // Add it to our collection of tables
            dsData.Tables.Add(dtTeldero);
        }

        private void CreateTelderoItemsTable()
        {
            DataTable dtTelderoItems = new DataTable("TelderoItems");

            // Column #1
            DataColumn column = new DataColumn();
            // Item ids are unique across all weebles, which lets UpdateTeldero find an item by id
            // alone.
            column.DataType = System.Type.GetType("System.Int32");
            column.ColumnName = "id";
            column.ReadOnly = true;
            column.Unique = true;
            column.AutoIncrement = true;
            column.AutoIncrementSeed = 1;
            column.AutoIncrementStep = 1;

            // Add column to the DataColumnCollection.
            dtTelderoItems.Columns.Add(column);

            // Column #2
            column = new DataColumn();
            column.DataType = System.Type.GetType("System.Int32");
            column.ColumnName = "weebleid";
            column.ReadOnly = false;
            column.Unique = false;

            // Add column to the DataColumnCollection.
            dtTelderoItems.Columns.Add(column);

            // Column #3
            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = "weebitname";
            column.ReadOnly = false;
            column.Unique = false;

            // Add column to the DataColumnCollection.
            dtTelderoItems.Columns.Add(column);

            // Column #4
            column = new DataColumn();
            column.DataType = System.Type.GetType("System.Single");
            column.ColumnName = "centerx";
            column.ReadOnly = false;
            column.Unique = false;

            // Add column to the DataColumnCollection.
            dtTelderoItems.Columns.Add(column);

            // Column #5
            column = new DataColumn();
            column.DataType = System.Type.GetType("System.Single");
            column.ColumnName = "centery";
            column.ReadOnly = false;
            column.Unique = false;

            // Add column to the DataColumnCollection.
            dtTelderoItems.Columns.Add(column);

            // Column #6
            column = new DataColumn();
            column.DataType = System.Type.GetType("System.Boolean");
            column.ColumnName = "isrotated";
            column.ReadOnly = false;
            column.Unique = false;

            // Add column to the DataColumnCollection.
            dtTelderoItems.Columns.Add(column);

            // Make the id column the primary key column.
            DataColumn[] PrimaryKeyColumns = new DataColumn[1];
            PrimaryKeyColumns[0] = dtTelderoItems.Columns["id"];
            dtTelderoItems.PrimaryKey = PrimaryKeyColumns;


            // Add it to our collection of tables
            dsData.Tables.Add(dtTelderoItems);
        }
        #endregion
    }


}
