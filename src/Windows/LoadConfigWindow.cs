/*
 * Lets the user pick a saved service setting and a saved file setting, preview them, and hand the
 * chosen one to the main form. The constructor lists the .json saves in the two folders named by
 * MainForm, newest first, as bare names in the two combo boxes. A save can be picked from that
 * list or browsed for, in which case the combo box holds a full path instead of a name. Either way
 * the preview is refilled by parsing the JSON again, and the Apply buttons turn the combo text
 * back into a path for MainForm's loaders.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Data;
using System.Globalization;

namespace ListwarePlus.Windows
{
    public partial class LoadConfigWindow : Form
    {
        /// <summary>
        /// Folder of service saves; names from serviceComboBox are joined to it with a backslash
        /// and ".json" to rebuild a full path.
        /// </summary>
        string servicePath;
        string filePath;
        /// <summary>
        /// Bare save names, newest first, as found when the window was built; the Apply handlers
        /// use them to tell a listed name from a browsed full path.
        /// </summary>
        string[] foundServices;
        string[] foundFiles;

        MainForm main;
        public LoadConfigWindow(MainForm m)
        {
            InitializeComponent();
            main = m;

            /*
             * Get the saves 
             */

            servicePath = m.savedServiceSettingsDir;
            filePath = m.savedFileSettingsDir;

            //Get all the saved settings files and fill the comboboxes. 
            foundServices = getAllFoundSettings(servicePath);
            foundFiles = getAllFoundSettings(filePath);

            serviceComboBox.Items.AddRange(foundServices.ToArray());
            fileComboBox.Items.AddRange(foundFiles.ToArray());

            //show the window to the right of main
            this.StartPosition = FormStartPosition.Manual;
            // Places the window's left edge at the main form's right edge, top-aligned with it.
            this.Location = new System.Drawing.Point(main.Location.X + main.Size.Width, main.Location.Y);
        }

        private void loadFileButton_Click(object sender, EventArgs e)
        {
            string previousRuns = main.previousRunsDir;
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.InitialDirectory = previousRuns;
            openFileDialog1.Filter = "JSON Files| *.json";
            openFileDialog1.FilterIndex = 1;
            openFileDialog1.RestoreDirectory = true;

            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                Stream myFileStream = null;
                try
                {
                    // The stream only proves the file can be opened and is closed by the using
                    // block; verifyConfig and the fill method read the file again by name.
                    if ((myFileStream = openFileDialog1.OpenFile()) != null)
                    {
                        using (myFileStream)
                        {
                            // A file save is recognised only by having a top-level "jobFolder"
                            // key.
                            if (verifyConfig(openFileDialog1.FileName, "jobFolder"))
                            {
                                // The full path goes into the combo text, so applyFileButton_Click
                                // will not find it among the found names and passes it to MainForm
                                // as is.
                                fileComboBox.Text = openFileDialog1.FileName;
                                fileComboBox.SelectionStart = fileComboBox.Text.Length;
                                fileComboBox.SelectionLength = 0;
                                // A missing key or a bad timestamp throws inside the fill method
                                // and is caught below, showing the error message.
                                fillFileInfoGroupBox(openFileDialog1.FileName);
                            }
                            else
                            {
                                MessageBox.Show("This does not look like a valid File config");
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Error: Could not read file from disk. Original error: " + ex.Message);
                }
            }
        }

        private void loadServiceButton_Click(object sender, EventArgs e)
        {
            string previousRuns = main.previousRunsDir;
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.InitialDirectory = previousRuns;
            openFileDialog1.Filter = "JSON Files| *.json";
            openFileDialog1.FilterIndex = 1;
            openFileDialog1.RestoreDirectory = true;

            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                Stream myFileStream = null;
                try
                {
                    if ((myFileStream = openFileDialog1.OpenFile()) != null)
                    {
                        using (myFileStream)
                        {
                            // A service save is recognised only by having a top-level "service"
                            // key.
                            if (verifyConfig(openFileDialog1.FileName, "service"))
                            {
                                serviceComboBox.Text = openFileDialog1.FileName;
                                serviceComboBox.SelectionStart = serviceComboBox.Text.Length;
                                serviceComboBox.SelectionLength = 0;
                                fillServiceInfoGroupBox(openFileDialog1.FileName);
                            }
                            else
                            {
                                MessageBox.Show("This does not look like a valid service config");
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Error: Could not read file from disk. Original error: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Returns true only if the file parses as a JSON object that has the keyword at its top
        /// level; unreadable files, invalid JSON, or a top-level array fall into the catch and give
        /// false.
        /// </summary>
        private bool verifyConfig(string path, string keyword)
        {
            try
            {
                dynamic deserialized = JsonConvert.DeserializeObject(File.ReadAllText(path));

                if (deserialized.ContainsKey(keyword)) { return true; }
                return false;
            }
            catch { return false; }
        }

        private string[] getAllFoundSettings(string directory)
        {
            // Creates the folder if it is missing, so GetFiles does not throw on a first run with
            // no saves.
            Directory.CreateDirectory(directory);
            // Orders by last write time, newest first, and strips the folder and extension, so the
            // combo boxes show bare names.
            return Directory.GetFiles(directory, "*.json").OrderByDescending(p => new FileInfo(p).LastWriteTime)
                                                          .Select(Path.GetFileNameWithoutExtension)
                                                          .ToArray();
        }

        private void serviceComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Items are bare names, so the path is rebuilt from the save folder; a name "a"
            // becomes servicePath + "\a.json".
            fillServiceInfoGroupBox(servicePath + "\\" + serviceComboBox.SelectedItem.ToString() + ".json");
        }

        private void fileComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            fillFileInfoGroupBox(filePath + "\\" + fileComboBox.SelectedItem.ToString() + ".json");
        }

        private void fillServiceInfoGroupBox(string path)
        {
            // deserialized is dynamic, so Pprint below picks the JObject or JArray overload at run
            // time from the value's actual type.
            dynamic deserialized = JsonConvert.DeserializeObject(File.ReadAllText(path));

            serviceNameTextBox.Text = deserialized["service"];
            threadTextBox.Text = deserialized["threadcount"];
            optionsTextBox.Text = Pprint(deserialized["options"]); 
            outputColumnsTextBox.Text = Pprint(deserialized["outputColumns"]);

            // The timestamp must be exactly 18 digits: year, month, day, hour, minute, second and
            // four fraction digits; any other shape makes ParseExact throw.
            DateTime time = DateTime.ParseExact(deserialized["timestamp"].ToString(), "yyyyMMddHHmmssffff", CultureInfo.InvariantCulture);
            // Shown on a 12-hour clock with AM/PM and four fraction digits.
            timestampTextBox.Text = time.ToString("MM/dd/yyyy hh:mm:ss.ffff tt");
        }

        private void fillFileInfoGroupBox(string path)
        {
            dynamic deserialized = JsonConvert.DeserializeObject(File.ReadAllText(path));

            infileTextBox.Text = deserialized["inFile"];
            // Puts the caret at the end so the end of a long path stays visible in the narrow box.
            infileTextBox.SelectionStart = infileTextBox.Text.Length;
            infileTextBox.SelectionLength = 0;
            jobFolderTextBox.Text = deserialized["jobFolder"];
            inputColumnsTextBox.Text = Pprint(deserialized["inputColumns"]);

            DateTime time = DateTime.ParseExact(deserialized["timestamp"].ToString(), "yyyyMMddHHmmssffff", CultureInfo.InvariantCulture);
            fileTimestampTextBox.Text = time.ToString("MM/dd/yyyy hh:mm:ss.ffff tt");
        }

        /// <summary>
        /// Formats an object as one "key: value" line per entry, with keys right-aligned to the
        /// longest key. For keys "a" and "abc", longest is 3, so the lines are "  a: ..." and "abc:
        /// ...". Values are converted to strings, so nested objects or arrays as values would fail
        /// the conversion.
        /// </summary>
        private string Pprint(JObject dict)
        {
            // Left-pads data with spaces up to cap characters; data already cap or longer is
            // returned unchanged.
            string filler(int cap, string data)
            {
                string fil = "";
                for (int i = 0; i < cap - data.Length; i++)
                {
                    fil += " ";
                }
                return fil + data;
            }
            int longest = 0;
            foreach (KeyValuePair<string, string> pair in dict.ToObject<Dictionary<string, string>>())
            {
                if (pair.Key.Count() > longest)
                {
                    longest = pair.Key.Count();
                }
            }
            string outString = "";
            foreach (KeyValuePair<string, string> pair in dict.ToObject<Dictionary<string, string>>())
            {
                // Lines end in CRLF so the multiline TextBox shows each entry on its own line.
                outString += filler(longest, pair.Key) + ": " + pair.Value + "\r\n";
            }
            return outString;
        }

        /// <summary>
        /// Lists the array's items one per line, each ending in CRLF; each item must convert to a
        /// string.
        /// </summary>
        private string Pprint(JArray arr)
        {
            string outString = "";
            foreach (string str in arr.ToObject<List<string>>())
            {
                outString += str + "\r\n";
            }
            return outString;
        }

        private void applyServiceButton_Click(object sender, EventArgs e)
        {
            // A listed name is turned back into a path in the save folder; any other text, such as
            // a path chosen with Select Save, is passed on unchanged.
            if (foundServices.Contains(serviceComboBox.Text)) 
            { 
                main.loadSavedService(servicePath + "\\" + serviceComboBox.Text + ".json"); 
            }
            else 
            {
                main.loadSavedService(serviceComboBox.Text);
            }
        }

        private void applyFileButton_Click(object sender, EventArgs e)
        {
            if (foundFiles.Contains(fileComboBox.Text))
            {
                main.loadSavedFile(filePath + "\\" + fileComboBox.Text + ".json");
            }
            else
            {
                main.loadSavedFile(fileComboBox.Text);
            }
        }
    }
}
