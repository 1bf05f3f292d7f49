/*
 * A Windows form that copies ICD-10 codes into the database in a folder the user picks. On load it
 * reads a default data path from an ini file next to the entry assembly and records that
 * assembly's folder as the application folder. Clicking the update button first reads a support
 * expiration date from the Settings table of the selected database. Only if that date is today or
 * later does it read each row of UpdatedICD10, through the connection built from the application
 * folder. Each row is then inserted into, or updated in, the Dx, ICD10 and ICD10Codes tables of
 * the selected database. Progress text goes to label2, and any exception ends the run with a
 * message box.
 */
using DBConnectionAndFunctios.DAL;
using Ini;
using System;
using System.ComponentModel;
using System.Data.OleDb;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace WPDataViewer
{
    public class UpdateICD10 : Form
    {
        /// <summary>
        /// Full path of the ini file, built in the Load handler from the entry assembly's folder.
        /// </summary>
        public string Inifilepath;
        /// <summary>
        /// Entry assembly folder with a trailing backslash, set in the Load handler. It is passed
        /// as both arguments when building the application-side connection that supplies
        /// UpdatedICD10.
        /// </summary>
        public string AppFolderPath;
        /// <summary>
        /// Data path read from the ini file's Access section, used only to prefill the path box.
        /// </summary>
        public static string DataPath;
        private TextBox txtSelectPath;
        private Button btnBrowse;
        private Label label1;
        private Button cmdupdate2022;
        private Label label2;
        private IContainer components = null;

        public UpdateICD10()
        {
            InitializeComponent();
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog obj = new FolderBrowserDialog();
            obj.ShowNewFolderButton = true;
            DialogResult ds = obj.ShowDialog();
            if (ds == DialogResult.OK)
            {
                txtSelectPath.Text = obj.SelectedPath;
                // The chosen folder gets a trailing backslash so the path has the same form as
                // AppFolderPath.
                txtSelectPath.Text = txtSelectPath.Text + "\\";
            }
        }

        private void cmdupdate2022_Click(object sender, EventArgs e)
        {
            string TargetDB = "";
            string AppPath = "";
            // Only null or empty text is rejected; whitespace or a nonexistent folder passes on to
            // the connection code.
            if(string.IsNullOrEmpty(txtSelectPath.Text))
            {
                MessageBox.Show("Please Select datapath", "Error",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
            }
            else
            {
                TargetDB = txtSelectPath.Text;
                // AppFolderPath is null until the Load handler has run.
                AppPath = AppFolderPath;
                OpenDataBaseConnection(TargetDB, AppPath);
               
            }
        }
        /// <summary>
        /// Runs synchronously on the UI thread. It opens two connection objects: myDB for the
        /// chosen folder, which supplies the Settings, Dx, ICD10 and ICD10Codes connection strings,
        /// and myAppDB for the application folder, which supplies the UpdatedICD10 source.
        /// </summary>
        public void OpenDataBaseConnection(string TargetDB, string AppPath)
        {
            string myselect;
            int ICDIndex = 0;
            string CPTDBconnstring = "", PDBconnstring = "", OADBconnStr = "";
            // Defaults to DateTime.MinValue, so a missing Settings row fails the date check below
            // and shows the expired message.
            DateTime ExpDate = new DateTime();
            DateTime current = DateTime.Now;

            OleDbDataReader dr = null;

            DALConnectPatientsDB myDB = new DALConnectPatientsDB(TargetDB, AppPath);
            DALConnectPatientsDB myAppDB = new DALConnectPatientsDB(AppPath, AppPath);
            CPTDBconnstring = myDB.DBOAConnstring;
            PDBconnstring = myDB.DBPatientConnstring1;
            OADBconnStr = myAppDB.DBOAConnstring;
            try
            {
                myselect = "SELECT * from Settings where Category = 'Support Expiration Date'";
                dr = myDB.ExecQuery(myselect, PDBconnstring);
                if (dr.HasRows)
                {
                    if (dr.Read())
                    {
                        // Only the first matching row is used, parsed with the current culture.
                        // Text that does not parse as a date throws and is reported by the catch
                        // block.
                        ExpDate = Convert.ToDateTime(dr["Info"].ToString());
                    }
                }
                dr.Dispose();
                dr.Close();
                // Only the date parts are compared, so an expiration date equal to today still
                // allows the update.
                if(ExpDate.Date >= current.Date)
                {
                    label2.Text = "Please wait... ICD-10 codes are being updated.";
                    // Refresh forces the label to repaint now, because the loop below blocks the
                    // message loop until it finishes.
                    label2.Refresh();
                    myselect = "Select * from UpdatedICD10";
                    OleDbDataReader drUpdatedICD10 = myDB.ExecQuery(myselect, OADBconnStr);
                    if (drUpdatedICD10.HasRows)
                    {
                        while (drUpdatedICD10.Read())
                        {
                            string ICD = "";
                            string Description = "";

                            // Convert.ToString turns DBNull into an empty string, so a null code
                            // or description leaves the value as "".
                            if (!string.IsNullOrEmpty(Convert.ToString(drUpdatedICD10["newcode"])))
                            {
                                ICD = Convert.ToString(drUpdatedICD10["newcode"]);
                            }
                            if (!string.IsNullOrEmpty(Convert.ToString(drUpdatedICD10["description"])))
                            {

                                Description = Convert.ToString(drUpdatedICD10["description"]);
                            }
                            // Single quotes are doubled so the values can sit inside SQL string
                            // literals; for example, O'Neil becomes O''Neil.
                            ICD = ICD.Replace("'", "''");
                            Description = Description.Replace("'", "''");

                            // Existence check keyed on ICD plus the icd10 coding system; any match
                            // sets ICDIndex to 1.
                            myselect = "Select * from  Dx Where   ICD = '" + ICD + "' and CodingSystem='" + "icd10" + "'";
                            OleDbDataReader drDx = myDB.ExecQuery(myselect, CPTDBconnstring);
                            if (drDx.HasRows)
                            {
                                ICDIndex = 1;
                            }
                            drDx.Dispose();
                            drDx.Close();
                            // A new code is inserted with Instance 1. An existing one has both
                            // Description and Description1 overwritten, and Instance is left as it
                            // is.
                            if (ICDIndex == 0)
                            {
                                // Description1 field without Formatting
                                myselect = "Insert Into Dx(ICD, Description,Description1, CodingSystem, Instance)";
                                myselect = myselect + " Values('" + ICD + "','" + Description + "','" + Description + "','" + "icd10" + "'," + 1.ToString() + ")";
                                myDB.ExecQueryNoReturn(myselect, CPTDBconnstring);

                            }
                            else
                            {
                                // Description1 field without Formatting
                                myselect = "Update Dx set ICD='" + ICD + "',Description='" + Description + "',Description1='" + Description + "',CodingSystem = '" + "icd10" + "'  Where ICD = '" + ICD + "' and CodingSystem='" + "icd10" + "'";
                                myDB.ExecQueryNoReturn(myselect, CPTDBconnstring);
                            }
                            // ICDIndex must be reset before each table's check, or a hit in the
                            // previous table would force an update here.
                            ICDIndex = 0;
                            // Same insert-or-update step, repeated for the ICD10 table.
                            myselect = "Select * from  ICD10 Where   ICD = '" + ICD + "' and CodingSystem='" + "icd10" + "'";
                            OleDbDataReader drICD10 = myDB.ExecQuery(myselect, CPTDBconnstring);
                            if (drICD10.HasRows)
                            {
                                ICDIndex = 1;
                            }
                            drICD10.Dispose();
                            drICD10.Close();
                            if (ICDIndex == 0)
                            {
                                // Description1 field without Formatting
                                myselect = "Insert Into ICD10(ICD, Description,Description1, CodingSystem, Instance)";
                                myselect = myselect + " Values('" + ICD + "','" + Description + "','" + Description + "','" + "icd10" + "'," + 1.ToString() + ")";
                                myDB.ExecQueryNoReturn(myselect, CPTDBconnstring);

                            }
                            else
                            {
                                // Description1 field without Formatting
                                myselect = "Update ICD10 set ICD='" + ICD + "',Description='" + Description + "',Description1='" + Description + "',CodingSystem = '" + "icd10" + "'  Where ICD = '" + ICD + "' and CodingSystem='" + "icd10" + "'";
                                myDB.ExecQueryNoReturn(myselect, CPTDBconnstring);
                            }
                            ICDIndex = 0;
                            // Same insert-or-update step, repeated for the ICD10Codes table.
                            myselect = "Select * from  ICD10Codes Where   ICD = '" + ICD + "' and CodingSystem='" + "icd10" + "'";
                            OleDbDataReader drICD10Codes = myDB.ExecQuery(myselect, CPTDBconnstring);
                            if (drICD10Codes.HasRows)
                            {
                                ICDIndex = 1;
                            }
                            drICD10Codes.Dispose();
                            drICD10Codes.Close();
                            if (ICDIndex == 0)
                            {
                                // Description1 field without Formatting
                                myselect = "Insert Into ICD10Codes(ICD, Description,Description1, CodingSystem, Instance)";
                                myselect = myselect + " Values('" + ICD + "','" + Description + "','" + Description + "','" + "icd10" + "'," + 1.ToString() + ")";
                                myDB.ExecQueryNoReturn(myselect, CPTDBconnstring);

                            }
                            else
                            {
                                // Description1 field without Formatting
                                myselect = "Update ICD10Codes set ICD='" + ICD + "',Description='" + Description + "',Description1='" + Description + "',CodingSystem = '" + "icd10" + "'  Where ICD = '" + ICD + "' and CodingSystem='" + "icd10" + "'";
                                myDB.ExecQueryNoReturn(myselect, CPTDBconnstring);
                            }
                            // Reset so the next source row starts with a clean existence flag.
                            ICDIndex = 0;
                        }
                    }
                    drUpdatedICD10.Dispose();
                    drUpdatedICD10.Close();
                    ICDIndex = 0;
                    label2.Text = "";
                    label2.Refresh();
                    // Shown even when UpdatedICD10 had no rows and nothing was written.
                    MessageBox.Show("ICD10 codes has been updated.", "Update ICD10");
                }
                else {
                    label2.Text = "";
                    label2.Refresh();
                    MessageBox.Show("Your support plan han expired, Please call client relations at (800)555-0100.", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }


            }
            catch (Exception ex)
            {
                // Any failure, such as a bad date, a missing table or a failed statement, stops
                // the loop at that row and is reported here. Rows processed before it have already
                // been sent to the database.
                MessageBox.Show(ex.Message, "Message", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        private void UpdateICD10_Load(object sender, EventArgs e)
        {
            // The substring ICD10Update is removed wherever it appears in the folder path, so a
            // copy run from an ICD10Update subfolder finds writepad.ini in the parent folder.
            Inifilepath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            Inifilepath = Inifilepath.Replace("ICD10Update", "");
            Inifilepath = Inifilepath + "\\writepad.ini";

            IniFile IniFile = new IniFile(Inifilepath);
            DataPath = IniFile.IniReadValue("Access", "Data Path");
            // Unlike the ini path, this folder is not stripped of ICD10Update, so the source
            // database is looked up in the folder the executable actually runs from.
            AppFolderPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            AppFolderPath = AppFolderPath + "\\";
            // Prefills the target path with the ini value; the user can replace it via Browse.
            txtSelectPath.Text = DataPath;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and connects the Browse click, update click and Load handlers.
        /// label2 starts with no text and is red, for the progress message.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtSelectPath = new TextBox();
            this.btnBrowse = new Button();
            this.label1 = new Label();
            this.cmdupdate2022 = new Button();
            this.label2 = new Label();
            this.SuspendLayout();
            // 
            // txtSelectPath
            // 
            this.txtSelectPath.Location = new Point(143, 68);
            this.txtSelectPath.Name = "txtSelectPath";
            this.txtSelectPath.Size = new Size(402, 20);
            this.txtSelectPath.TabIndex = 3;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btnBrowse.Location = new Point(567, 68);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new Size(83, 23);
            this.btnBrowse.TabIndex = 5;
            this.btnBrowse.Text = "Browse...";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new Point(12, 69);
            this.label1.Name = "label1";
            this.label1.Size = new Size(116, 16);
            this.label1.TabIndex = 6;
            this.label1.Text = "Select  DB Path";
            // 
            // cmdupdate2022
            // 
            this.cmdupdate2022.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.cmdupdate2022.Location = new Point(238, 134);
            this.cmdupdate2022.Name = "cmdupdate2022";
            this.cmdupdate2022.Size = new Size(182, 23);
            this.cmdupdate2022.TabIndex = 7;
            this.cmdupdate2022.Text = "Update 2022 ICD Codes";
            this.cmdupdate2022.UseVisualStyleBackColor = true;
            this.cmdupdate2022.Click += new EventHandler(this.cmdupdate2022_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = Color.Red;
            this.label2.Location = new Point(161, 182);
            this.label2.Name = "label2";
            this.label2.Size = new Size(0, 16);
            this.label2.TabIndex = 8;
            // 
            // UpdateICD10
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(677, 229);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cmdupdate2022);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.txtSelectPath);
            this.Name = "UpdateICD10";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Update2022ICDCodes";
            this.Load += new EventHandler(this.UpdateICD10_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
