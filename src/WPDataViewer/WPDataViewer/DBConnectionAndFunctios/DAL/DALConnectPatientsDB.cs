/*
 * Builds OLE DB connection strings for a main Jet database and several companion ".pad" files from
 * one target path, and runs SQL text against whichever connection string the caller passes in. A
 * caller picks one of the instance's connection-string fields and hands it, with the query, to one
 * of three methods: one returns a live data reader, one returns a filled DataTable, and one runs
 * the command and returns nothing. No connection is kept on the object between calls. Each method
 * rethrows any exception it catches.
 */
using System;
using System.Data;
using System.Data.OleDb;


namespace DBConnectionAndFunctios.DAL
{
    class DALConnectPatientsDB
    {
        public string ConnectionString;
        public static string TargetDB;
        public static string AppPath;
        public string Inifilepath;
        public string DBPatientConnstring;
        public string DBExtraConnstring;
        public string DBPathwaysConnstring;
        public string DBOAConnstring;
        public string DBDrugsConnstring;
        public string DBSubjectiveConnstring;
        public string DBPlanConnstring;
        public static string Filepath;
        public string DBPatientConnstring1;

        /// <summary>
        /// TargetDB is used as a raw prefix. The main patient string uses it as the whole Data
        /// Source, and the others append a suffix directly, so "C:\db\Site" yields "C:\db\Site" and
        /// "C:\db\SiteExtras.pad". AppPath likewise needs its trailing separator for the workgroup
        /// file path.
        /// </summary>
        public DALConnectPatientsDB(String TargetDB, String AppPath)
        {
            // "Jet OLEDB:System database" names the workgroup information file that the user ID
            // and password are checked against.
            DBPatientConnstring = "Provider=Microsoft.Jet.OLEDB.4.0;Password=<password>;User ID=<user>;Data Source="
                + TargetDB + ";Jet OLEDB:System database=" + AppPath + "fabrikam.mdw";

            DBExtraConnstring = "Provider=Microsoft.Jet.OLEDB.4.0;Password=<password>;User ID=<user>;Data Source="
                + TargetDB + "Extras.pad ;Jet OLEDB:System database=" + AppPath + "fabrikam.mdw";

            DBPathwaysConnstring = "Provider=Microsoft.Jet.OLEDB.4.0;Password=<password>;User ID=<user>;Data Source="
               + TargetDB + "Pathways.pad ;Jet OLEDB:System database=" + AppPath + "fabrikam.mdw";

            DBOAConnstring = "Provider=Microsoft.Jet.OLEDB.4.0;Password=<password>;User ID=<user>;Data Source="
                + TargetDB + "OA.pad ;Jet OLEDB:System database=" + AppPath + "fabrikam.mdw";

            DBDrugsConnstring = "Provider=Microsoft.Jet.OLEDB.4.0;Password=<password>;User ID=<user>;Data Source="
             + TargetDB + "Drugs.pad ;Jet OLEDB:System database=" + AppPath + "fabrikam.mdw";

            DBPlanConnstring = "Provider=Microsoft.Jet.OLEDB.4.0;Password=<password>;User ID=<user>;Data Source="
           + TargetDB + "Plan.pad ;Jet OLEDB:System database=" + AppPath + "fabrikam.mdw";

            DBOAConnstring = "Provider=Microsoft.Jet.OLEDB.4.0;Password=<password>;User ID=<user>;Data Source="
                + TargetDB + "OA.pad ;Jet OLEDB:System database=" + AppPath + "fabrikam.mdw";

            DBPatientConnstring1 = "Provider=Microsoft.Jet.OLEDB.4.0;Password=<password>;User ID=<user>;Data Source="
                + TargetDB + "Patients.pad ;Jet OLEDB:System database=" + AppPath + "fabrikam.mdw";


        }              
    

    
       
        /// <summary>
        /// Opens a new connection per call and hands back an open reader. The caller must close or
        /// dispose the reader, because that is what releases the connection.
        /// </summary>
        public OleDbDataReader ExecQuery(String query, String ConnectionString)
        {
            //Creat the connection and initalize it to null
            OleDbConnection connection = null;
            OleDbDataReader dbReader;

            // OK here we open the command object within a try ... finally..
            //this will make sure we dispose of the database resources in the event
            //of  a thrown exception 
            OleDbCommand dbCommand = null;
            try
            {
                connection = new OleDbConnection(ConnectionString);
                connection.Open();                              
                dbCommand = new OleDbCommand(query, connection);

                // OK now do the SQL call
                dbReader = dbCommand.ExecuteReader(CommandBehavior.CloseConnection);

            }
            catch (Exception exp)
            {               


                // Assembles a diagnostic text with the time, the method, the query and the
                // exception details, then the bare throw rethrows the original exception with its
                // stack trace intact.
                string s = "\n \n ";
                s = s + " Time :- " + DateTime.Now.ToString();
                s = s + "\n Method Name :- " + "ExecQuery ";
                s = s + "\n Form Name :- " + "DALConnectPatientDB ";
                s = s + "\n Error :- " + query + " " + exp.Message;
                s = s + "\n StackTrace :- " + exp.StackTrace;


                throw;


            

            }
            finally
            {
                //This will insure to clean up the command object  when we are done.
                if (dbCommand != null)
                    dbCommand.Dispose();
               
            }
           
            // The reader is still open here and positioned before the first row.
            return dbReader;
        }

        /// <summary>
        /// To get datatable from query and the connection string
        /// </summary>
        public DataTable ExecQueryReturnDt(String query, String ConnectionString)
        {
            // Created outside the try so it can be returned after the using block has disposed the
            // connection. A query matching no rows returns a table with its columns but no rows.
            DataTable dt = new DataTable();
            try
            {
               
                using (OleDbConnection connection = new OleDbConnection(ConnectionString))
                {

                    connection.Open();
                    // The adapter uses the already-open connection. The outer using disposes it
                    // even if Fill throws.
                    using (var adapter = new OleDbDataAdapter(query, connection))
                            adapter.Fill(dt);
                    connection.Close();

                }
            }
            catch (Exception exp)
            {
               string s = "\n \n ";
            s = s + " Time :- " + DateTime.Now.ToString();
            s = s + "\n Method Name :- " + "ExecQuery ";
            s = s + "\n Form Name :- " + "DALConnectPatientDB ";
            s = s + "\n Error :- " + query + " " + exp.Message;
            s = s + "\n StackTrace :- " + exp.StackTrace;


                throw;



            }
            finally
            {
                
            }

            return dt;
        }
        /// <summary>
        /// Runs the command for its side effects, such as an insert, update or delete, and discards
        /// any result. Its connection is closed both on success and on failure.
        /// </summary>
        public void ExecQueryNoReturn(String query, String ConnectionString)
        {
            //Creat the connection and initalize it to null
            OleDbConnection connection = null;

            
            
            // OK here we open the command object within a try ... finally..
            //this will make sure we dispose of the database resources in the event
            //of  a thrown exception 
            OleDbCommand dbCommand = null;
      
            try
            {
                connection = new OleDbConnection(ConnectionString);
                connection.Open();


                dbCommand = new OleDbCommand(query, connection);
                // The returned reader is not kept; closing the connection on the next line ends
                // it.
                dbCommand.ExecuteReader();
                connection.Close();


            }
            catch (Exception exp)
            {

                string s = "\n \n ";
                s = s + " Time :- " + DateTime.Now.ToString();
                s = s + "\n Method Name :- " + "ExecQueryNoReturn ";
                s = s + "\n Form Name :- " + "DALCheckUpdate ";
                s = s + "\n Error :- " + query + " " + exp.Message;
                s = s + "\n StackTrace :- " + exp.StackTrace;

                // Rethrows after building the message, so callers see the original exception.
                throw;
            }
            finally
            {
                //This will insure to clean up the command object  when we are done.
                if (dbCommand != null)
                    dbCommand.Dispose();
                // Closing again after the close in the try block is harmless, because Close may be
                // called on an already closed connection. On the failure path, this is the only
                // close.
                if (connection != null)
                {
                    connection.Close();
                    connection.Dispose();
                }

              

            }

            
        }  
    }
}
