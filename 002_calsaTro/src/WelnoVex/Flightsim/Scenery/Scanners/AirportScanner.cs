/*
 * Collects airport name records from matching scenery files under a simulator folder and arranges
 * them into a WinForms tree. Load works through the default scenery folder and then the addon
 * folder. It parses each file in airport-scan mode, pools the name records into one list, sorts
 * that list, and splits each record's path into nested tree nodes. Log messages from each scenery
 * file are appended to the shared log text and re-raised through LogEntry. Progress reports
 * per-folder file counts, and ProgressCompleted fires once the tree is built.
 */
using System;
using System.Collections.Generic;
using System.IO;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Types;
using System.Windows.Forms;

namespace WelnoVex.Flightsim.Scenery.Scanners
{
    public class AirportScanner
    {

        private SceneryFile.SceneryFile sceneryFile = null;
        private string log = "";
        string name = null;
        string fsStartFolder = null;
        List<FSNameRecord> objectList = new List<FSNameRecord>();
        /// <summary>
        /// Root node reused by every load: Load clears its children rather than replacing it, so a
        /// reference handed out earlier sees the new contents unless the Tree setter swapped it.
        /// </summary>
        TreeNode tree = new TreeNode();

        public event ProgressHandler Progress;
        public event ProgressHandler ProgressCompleted;
        public event LogEventHandler LogEntry;

        private void sceneryFile_LogEntry(object sender, LogEventArgs e)
        {

            // Pumps the UI message loop so the form keeps responding while a long scan runs on the
            // same thread; the message is indented three spaces per level (level 2 gets six) and
            // re-raised at level 0.
            Application.DoEvents();
            log = log + new string(' ', e.Level * 3) + e.Message + Environment.NewLine;
            onLogEntry(0, e.Message);
        }

        public TreeNode Load(string fsPath)
        {
            log = "";
            objectList.Clear();
            tree.Nodes.Clear();

            // Both searches recurse into subfolders; Directory.GetFiles throws if either folder is
            // missing, and only default files named AP*.bgl are taken while every .bgl under addon
            // scenery is.
            SearchOption searchOption = SearchOption.AllDirectories;
            onLogEntry(0, "Starting Default Scenery");
            //Load default scenery set

            string[] files = Directory.GetFiles(Path.Combine(fsPath, "scenery"), "AP*.bgl", searchOption);
            for (int i = 0; i < files.Length; i++)
            {
                // The index is reported before the file is processed, so the last value sent is
                // files.Length - 1; completion is signalled separately.
                onProgressEvent(0, files.Length, i, "Default Scenery");
                sceneryFile = new SceneryFile.SceneryFile(files[i], SceneryFile.FileType.BGL);
                sceneryFile.LogEntry += new LogEventHandler(sceneryFile_LogEntry);
                onLogEntry(0, files[i]);
                sceneryFile.Decompile(DecompileType.AirportScan);
                objectList.AddRange(sceneryFile.NameRecords);
                // Each file is released before the next is opened; its name records were already
                // copied into objectList.
                sceneryFile.Dispose();
                sceneryFile = null;
            }
            onLogEntry(0, "Starting Addon Scenery");
            files = Directory.GetFiles(Path.Combine(fsPath, "addon scenery"), "*.bgl", searchOption);
            for (int i = 0; i < files.Length; i++)
            {
                onProgressEvent(0, files.Length, i, "Addon Scenery");
                sceneryFile = new SceneryFile.SceneryFile(files[i], SceneryFile.FileType.BGL);
                sceneryFile.LogEntry += new LogEventHandler(sceneryFile_LogEntry);
                onLogEntry(0, files[i]);
                sceneryFile.Decompile(DecompileType.AirportScan);
                objectList.AddRange(sceneryFile.NameRecords);
                sceneryFile.Dispose();
                sceneryFile = null;
            }



            // Sorting uses FSNameRecord's own comparison, which also fixes the order in which
            // sibling nodes are created.
            objectList.Sort();
            int ln = objectList.Count;


            for (int j = 0; j < ln; j++)
            {
                // Paths use '¬' as separator: 'A¬B¬C' gives branch nodes A and B and leaf C.
                string[] fields = objectList[j].Path.Split('¬');
                makeTreeViewPath(tree.Nodes, fields, 0, objectList[j]);
            }
            onProgressCompleted();
            return tree;
        }

        /// <summary>
        /// Recursively places one record along fields from field_num on: branch levels reuse any
        /// child whose text matches, while the last field always adds a new leaf tagged with the
        /// record, so two records with the same full path give two leaves; a new branch is tagged
        /// with the record that first created it.
        /// </summary>
        private void makeTreeViewPath(TreeNodeCollection parent_nodes,
            string[] fields, int field_num, FSNameRecord nameData)
        {
            //  Walk through the fields, making nodes for new items.
            if (field_num >= fields.Length) return;
            TreeNode item;
            if (field_num == fields.Length - 1)
            {
                item = parent_nodes.Add(fields[field_num]);
                item.Tag = nameData;
                item.EnsureVisible();
                return;
            }

            //  See if this is an existing entry.
            bool existing = false;
            foreach (TreeNode child_node in parent_nodes)
            {
                if (child_node.Text == fields[field_num])
                {
                    makeTreeViewPath(child_node.Nodes, fields, field_num + 1, nameData);
                    existing = true;
                }
            }

            //  If this is a new node, add it.
            if (!existing)
            {
                item = parent_nodes.Add(fields[field_num]);
                item.Tag = nameData;
                item.EnsureVisible();
                makeTreeViewPath(item.Nodes, fields, field_num + 1, nameData);
            }
        }

        private void onLogEntry(int level, string message)
        {
            LogEventArgs e = new LogEventArgs();
            e.Level = level;
            e.Message = message;
            if (LogEntry != null) LogEntry(this, e);
        }

        private void onProgressEvent(int minimum, int maximum, int value, string status)
        {
            ProgressEventArgs e = new ProgressEventArgs();
            e.Title = "Progress";
            e.Minimum = minimum;
            e.Maximum = maximum;
            e.Value = value;
            // Clamps the value into range, e.g. 12 with maximum 10 is sent as 10.
            if (value < minimum) e.Value = minimum;
            if (value > maximum) e.Value = maximum;
            e.Status = status;
            if (Progress != null)
            {

                Progress(this, e);
            }
        }
        private void onProgressCompleted()
        {
            ProgressEventArgs e = new ProgressEventArgs();
            if (ProgressCompleted != null)
            {
                ProgressCompleted(this, e);
            }
        }

        public List<FSNameRecord> ObjectList
        {
            get
            {
                return objectList;
            }
        }

        public TreeNode Tree
        {
            // Reading the tree stamps the current Name onto the root node's text.
            get { tree.Text = name; return tree; }
            set { tree = value; }
        }


        public string FSStartFolder
        {
            get { return fsStartFolder; }
            set { fsStartFolder = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public string Log
        {
            get { return log; }
            set { log = value; }
        }
    }
}
