/*
 * Shows the local cache folders and files as a checkable tree, lets the user mark entries for
 * deletion or export, and then deletes them, packs them into a password-protected .smdz archive,
 * or unpacks such an archive back into the cache. The tree is built by scanning directories, and
 * two pattern tables plus a code-to-name dictionary filled from scheme files turn raw names into
 * display names. Each tree node carries a NodeData in its Tag, and its State picks both the icon
 * and the operation that will take the node. Each long file operation is handed to
 * Utils.StartToWork as a DoWork/RunWorkerCompleted pair, while a modal FormMessage stays open
 * until the completion handler closes it. Importing is a chain of steps: unpack, compare the
 * package description with the current settings, then copy, with m_workingFile and m_tempPath
 * carrying paths from the UI code into the worker methods.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;

using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinToolbars;

using LanvoNo.SmartBudget.Classes;
using LanvoNo.SmartBudget.KSCommon;
using LanvoNo.SmartBudget.WelraLor;

namespace LanvoNo.SmartBudget.Forms
{
    /// <summary>
    /// Работа с кэшем
    /// </summary>
    public class FormSelectTemporary : BoundsStorableForm
    {
        /// <summary>
        /// Пароль на пакетный файл выгрузки
        /// </summary>
        private const String ZIP_PASSWORD = "<ZIP_PASSWORD>";
        /// <summary>
        /// Name of the XML file that CreateDescription writes into the package root and
        /// CheckDescription reads back, so both sides must use the same name.
        /// </summary>
        private const String DESCRIPTION_FILE_NAME = "description.xml";
        /// <summary>
        /// Root element of the description file, which is written on export and searched for by tag
        /// name on import.
        /// </summary>
        private const String ROOT_NAME = "description";

        /// <summary>
        /// Modal wait window, created anew before each StartToWork call and closed by the matching
        /// completion handler; during an import one field is reused across two chained steps.
        /// </summary>
        private FormMessage m_messageForm;
        /// <summary>
        /// Показывать локальные данные
        /// </summary>
        private readonly Boolean m_showLocalData;

        /// <summary>
        /// Designer container for the context menu and toolbar manager, disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private UltraTree cacheTree;
        private ContextMenuStrip contextMenu;
        private ToolStripMenuItem cancelFileItem;
        private ToolStripMenuItem cancelDirectoryItem;
        private SaveFileDialog saveFileDialog;
        private ToolStripMenuItem deleteFileItem;
        private ToolStripMenuItem deleteDirectoryItem;
        private OpenFileDialog openFileDialog;
        private ToolStripMenuItem unloadFileItem;
        private ToolStripMenuItem unloadDirectoryItem;
        private UltraToolbarsManager toolbarsManager;
        /// <summary>
        /// The four dock areas host the toolbar manager's toolbars; docking anywhere is disabled in
        /// InitializeComponent, so they only hold the fixed top toolbar.
        /// </summary>
        private UltraToolbarsDockArea _FormSelectTemporary_Toolbars_Dock_Area_Left;
        private UltraToolbarsDockArea _FormSelectTemporary_Toolbars_Dock_Area_Right;
        private UltraToolbarsDockArea _FormSelectTemporary_Toolbars_Dock_Area_Top;
        private UltraToolbarsDockArea _FormSelectTemporary_Toolbars_Dock_Area_Bottom;

        /// <summary>
        /// Файл с которым идет работа (загрузка выгрузка)
        /// </summary>
        private String m_workingFile = "";

        /// <summary>
        /// Staging folder for an import, set by LoadData and used by the unpack, check and copy
        /// steps, each of which deletes it when it ends or fails.
        /// </summary>
        private String m_tempPath = "";

        /// <summary>
        /// Directory display rules used by BuildTree. A trailing '*' in ItemName means a
        /// case-insensitive prefix match, otherwise the whole name must match, and the first
        /// matching entry wins. Matching entries supply the allowed and visible states, whether to
        /// descend into the folder, and an alias; a '*' in the alias is replaced by the remaining
        /// part of the folder name. Folders that match no entry keep their own name and allow only
        /// deletion.
        /// </summary>
        private readonly TreeItemDescription[] m_dirDescr = new[] 
        { 
            new TreeItemDescription("ACC_STATE", "Состояние ЛС", NodeState.All, NodeState.All, false, false),
            new TreeItemDescription("BO_EXEC", "Исполнение БО", NodeState.All, NodeState.All, false, false),
            new TreeItemDescription("DOCUMENTS_*","Документ *", NodeState.All, NodeState.All, false, false),
            new TreeItemDescription("DICTIONARIES","Справочники", NodeState.All, NodeState.All, true),
            new TreeItemDescription("DICTIONARY_*","Справочник *", NodeState.All, NodeState.All, false, false),
            new TreeItemDescription("Doclists","Списки документов", NodeState.All, NodeState.All, true),
            new TreeItemDescription("Layouts","Настройки колонок", NodeState.All, NodeState.All, true),
            new TreeItemDescription("DOCUMENTS_*","Документ *", NodeState.All, NodeState.All, false, false),
            new TreeItemDescription("LOCALDOCS","Локальные документы", NodeState.All, NodeState.All, true),
            new TreeItemDescription("PROTOCOLS","Протоколы", NodeState.Delete, NodeState.Delete, false),
            new TreeItemDescription("Reps","Отчеты", NodeState.Delete, NodeState.Delete, false),
            new TreeItemDescription("Schemes","Схемы документов", NodeState.All, NodeState.All, true),
            new TreeItemDescription("Toolbars","Панели инструментов", NodeState.All, NodeState.All, true),
            new TreeItemDescription("Toolbar_*","Панель инструментов *", NodeState.All, NodeState.All, false)
        };

        /// <summary>
        /// File display rules. A leading '*' means suffix match, a trailing '*' means prefix match,
        /// otherwise exact match, all case-insensitive, and the first matching entry wins. Unlike
        /// directories, a file that matches no entry is not added to the tree, so it can be neither
        /// deleted nor exported from this form.
        /// </summary>
        private readonly TreeItemDescription[] m_fileDescr = new[] 
        { 
            new TreeItemDescription("*_local.xml", "Локальный справочник *", NodeState.All, NodeState.All),
            new TreeItemDescription("*_list.xml", "Список документов *", NodeState.All, NodeState.All),
            new TreeItemDescription("schema_*", "Схема документа *", NodeState.All, NodeState.All),
            new TreeItemDescription("DOCUMENTS_*","Локальный документ *", NodeState.All, NodeState.All, false, false),
            new TreeItemDescription("complexdata.xml","Параметры комплекса", NodeState.All, NodeState.All),
            new TreeItemDescription("dates.xml","Расчетный период", NodeState.All, NodeState.All),
            new TreeItemDescription("defaultPA.xml","Лицевой счет по умолчанию", NodeState.All, NodeState.All),
            new TreeItemDescription("navigator.xml","Навигатор", NodeState.All, NodeState.All)
        };

        /// <summary>
        /// Maps object codes to readable names. BuildTree shows a found name in square brackets in
        /// place of the raw code. It is seeded in the constructor and extended by FillNameCache.
        /// </summary>
        private readonly StringDictionary m_nameCache = new StringDictionary();

        /// <summary>
        /// showLocalData decides whether the contents of the shared "local" folder are expanded
        /// into child nodes or shown as one folder node.
        /// </summary>
        public FormSelectTemporary(Boolean showLocalData)
        {
            InitializeComponent();
            // Restores the saved window bounds; FormSelectTemporary_FormClosing stores them again
            // through SaveBounds.
            LoadBounds();

            m_showLocalData = showLocalData;

            // Seeded before FillNameCache so the "navigator" code gets a readable name even if no
            // scheme provides one; FillNameCache skips codes that are already present.
            m_nameCache.Add("navigator", "Навигатор");
        }

        /// <summary>
        /// Builds the tree on load, then enables importing and export marking only for an
        /// authorized session. Deletion stays available either way, and exectool also skips the
        /// export step when not authorized.
        /// </summary>
        private void FormSelectTemporary_Load(object sender, EventArgs e)
        {
            InitCacheManager();

            toolbarsManager.Tools["loadData"].SharedProps.Enabled = SmartClientSettings.Authorized;
            toolbarsManager.Tools["markUnload"].SharedProps.Enabled = SmartClientSettings.Authorized;
            unloadFileItem.Enabled = SmartClientSettings.Authorized;
            unloadDirectoryItem.Enabled = SmartClientSettings.Authorized;
        }

        /// <summary>
        /// The name cache is filled before the tree is built because BuildTree reads it for display
        /// names. Callers that rebuild clear cacheTree.Nodes first, since BuildCacheTree only adds
        /// nodes.
        /// </summary>
        private void InitCacheManager()
        {
            FillNameCache();
            BuildCacheTree();
        }

        private void FormSelectTemporary_FormClosing(object sender, FormClosingEventArgs e)
        {
            SaveBounds();
        }

        /// <summary>
        /// Reads every file in the Schemes folder as a document schema and records its code and
        /// name. The first file with a given code wins. Any exception is logged and leaves the
        /// cache partly filled, and nodes without a name then show their raw codes.
        /// </summary>
        private void FillNameCache()
        {
            try
            {
                var schemesFolderPath = Mapper.DirPath("Schemes");
                var schemeFilePaths = Directory.GetFiles(schemesFolderPath);
                foreach (var filePath in schemeFilePaths)
                {
                    var schema = DocumentSchema.GetEmptySchema();
                    schema.ManagerParams.fileName = filePath;
                    // A null result from GetFromFileCache means the file could not be read as a
                    // schema, so it is skipped.
                    if (schema.GetFromFileCache() != null)
                        if (!m_nameCache.ContainsKey(schema.ObjectProperties.Code))
                            m_nameCache.Add(schema.ObjectProperties.Code, schema.ObjectProperties.Name);
                }
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка заполнения кэша имен", ex);
            }
        }

        /// <summary>
        /// Builds two root nodes. "basic" covers shared data under Mapper.BasePath: the print
        /// cache, the local data folder and the program config file. "main" covers the current
        /// user's cache under Mapper.DirPath(""). On an exception the error is logged and shown,
        /// and any nodes added so far stay in the tree.
        /// </summary>
        private void BuildCacheTree()
        {
            try
            {
                // config
                var basicNode = cacheTree.Nodes.Add("basic", "Общий кэш");
                // The shared root has an empty path; since it always has the config child,
                // GetNodesData never returns it, and only its leaves reach the file operations.
                var basicData = new NodeData(basicNode, "", false, NodeState.Unload, NodeState.All);
                basicNode.Tag = basicData;
                EvalIcon(basicNode);

                var repPath = String.Format("{0}\\new_rep", Mapper.BasePath);
                if (Directory.Exists(repPath))
                {
                    var repNode = basicNode.Nodes.Add("new_rep", "Кэш печати");
                    // The print cache is only added if the folder exists and can only be deleted,
                    // never exported.
                    repNode.Tag = new NodeData(repNode, repPath, false, NodeState.Delete, NodeState.Delete);
                    EvalIcon(repNode);
                }

                var localPath = String.Format("{0}\\local", Mapper.BasePath);
                if (Directory.Exists(localPath))
                {
                    var localNode = basicNode.Nodes.Add("local", "Локальные данные");
                    // The local data folder can only be exported. When m_showLocalData is false it
                    // has no children, so it is a leaf and the whole folder is exported as one
                    // directory.
                    var localData = new NodeData(localNode, localPath, false, NodeState.Unload, NodeState.Unload);
                    localNode.Tag = localData;
                    if (m_showLocalData)
                        BuildTree(localNode, localPath, true);
                    localData.BindChilds();
                    EvalIcon(localNode);
                }

                // basicNode is reused here to point at the config file node, which is a file leaf;
                // LoadDataDoWork restores a file with this same name into Mapper.BasePath.
                basicNode = basicNode.Nodes.Add("smart_config", "Конфигурация программы");
                var configData = new NodeData(basicNode,
                    String.Format("{0}\\smartbudget.config", Mapper.BasePath), true,
                    NodeState.Unload, NodeState.Unload);
                basicNode.Tag = configData;
                EvalIcon(basicNode);
                // Bound after all three optional and fixed children have been added.
                basicData.BindChilds();


                // main
                basicNode = cacheTree.Nodes.Add("main", "Кэш текущего пользователя");
                configData = new NodeData(basicNode, "", false, NodeState.All, NodeState.All);
                basicNode.Tag = configData;
                EvalIcon(basicNode);

                BuildTree(basicNode, Mapper.DirPath(""), true);
                configData.BindChilds();
                // Only the user cache root is expanded initially; the shared root stays collapsed.
                basicNode.Expanded = true;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка построения кэша", ex);
                MessageBox.Show(String.Format("Ошибка построения кэша. \r\n{0}", ex.Message),
                    "Ошибка",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Sets the node's first left image from its NodeData: a delete or unload icon for marked
        /// nodes, otherwise a plain document or folder icon. Nodes without NodeData are left
        /// unchanged.
        /// </summary>
        public static void EvalIcon(UltraTreeNode node)
        {
            var data = node.Tag as NodeData;
            if (data == null)
                return;

            if (data.IsFile)
            {
                Image icon;
                switch (data.State)
                {
                    case NodeState.Delete:
                        icon = Properties.Resources.doc_del;
                        break;

                    case NodeState.Unload:
                        icon = Properties.Resources.doc_unload;
                        break;

                    default:
                        icon = Properties.Resources.doc;
                        break;
                }
                // The image at index 0 is replaced if one exists, so calling this again after a
                // State change swaps the icon instead of stacking images.
                if (node.LeftImages.Count == 0)
                {
                    node.LeftImages.Add(icon);
                    return;
                }
                node.LeftImages[0] = icon;
            }
            else
            {
                Image icon;
                switch (data.State)
                {
                    case NodeState.Delete:
                        icon = Properties.Resources.folder_del;
                        break;

                    case NodeState.Unload:
                        icon = Properties.Resources.folder_unload;
                        break;

                    default:
                        // Nodes without a path, such as the two roots, get the plain folder icon
                        // without touching the disk.
                        if (Misc.IsStringEmpty(data.Path))
                        {
                            icon = Properties.Resources.folder;
                        }
                        else
                        {
                            // folder_notempty is used when the node has no child nodes and the
                            // folder holds no files directly; a folder with only subfolders and no
                            // child nodes also gets it. GetFiles throws if the folder has
                            // disappeared since the scan.
                            var files = Directory.GetFiles(data.Path);
                            icon = node.HasNodes || files.Length > 0
                                ? Properties.Resources.folder
                                : Properties.Resources.folder_notempty;
                        }
                        break;
                }
                if (node.LeftImages.Count == 0)
                {
                    node.LeftImages.Add(icon);
                    return;
                }
                node.LeftImages[0] = icon;
            }
        }

        /// <summary>
        /// Построить дерево
        /// </summary>
        private void BuildTree(UltraTreeNode parent, String path, Boolean showSubDirs)
        {
            // Зашиваемся на директории
            var dirs = Directory.GetDirectories(path);
            // Directories are added before files. A folder whose files total zero bytes, counting
            // all nested files, is skipped entirely, including one that holds only empty files.
            foreach (var dir in dirs)
            {
                if (GetDirectorySize(dir) == 0)
                    continue;
                var name = Path.GetFileName(dir);
                var searchSubDirs = showSubDirs;
                // Defaults for a folder that matches no entry in m_dirDescr: delete-only, the raw
                // folder name, and the caller's subfolder setting.
                var allowedState = NodeState.Delete;
                var visibleState = NodeState.Delete;
                foreach (var item in m_dirDescr)
                    if ((item.ItemName.EndsWith("*") 
                        ? name.StartsWith(item.ItemName.TrimEnd('*'), StringComparison.InvariantCultureIgnoreCase)
                        : name.Equals(item.ItemName, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        // Descending continues only if both the caller and the matched entry allow
                        // it, so once a level stops the search, no deeper level resumes it.
                        searchSubDirs = searchSubDirs && item.SearchSubDirs;
                        allowedState = item.AllowedStates;
                        visibleState = item.VisibleStates;
                        // Example: for a folder "DICTIONARY_ABC" matched by the "DICTIONARY_*"
                        // entry, RemoveNoUniquePart keeps "ABC" and otherwise the whole folder
                        // name is kept. If that text is a key in m_nameCache it becomes "[name]",
                        // and the alias with its star removed is put in front.
                        if (item.ItemAlias.EndsWith("*"))
                        {
                            String noUnique;
                            if (item.RemoveNoUniquePart)
                                noUnique = name.Substring(item.ItemName.TrimEnd('*').Length);
                            else
                                noUnique = name;
                            if (m_nameCache.ContainsKey(noUnique))
                                noUnique = String.Format("[{0}]", m_nameCache[noUnique]);
                            name = item.ItemAlias.TrimEnd('*') + noUnique;
                        }
                        else
                            name = item.ItemAlias;
                        break;
                    }

                // The full path is used as the node key, so keys stay unique across the whole
                // tree.
                var node = parent.Nodes.Add(dir, name);
                var nodeData = new NodeData(node, dir, false, allowedState, visibleState);
                node.Tag = nodeData;
                // A folder that is searched becomes an inner node whose children are bound after
                // they are built. A folder that is not searched stays a leaf and is deleted or
                // exported as a whole.
                if (searchSubDirs)
                {
                    BuildTree(node, dir, searchSubDirs);
                    nodeData.BindChilds();
                }
                EvalIcon(node);
            }

            // Only files in the scanned folder itself are listed here; nested files are reached
            // through the recursive call for their folder.
            var files = Directory.GetFiles(path);
            foreach (var file in files)
            {
                var name = Path.GetFileName(file);
                var showNode = false;
                var allowedState = NodeState.Delete;
                var visibleState = NodeState.Delete;
                foreach (var item in m_fileDescr)
                    if (item.ItemName.StartsWith("*")
                        && name.EndsWith(item.ItemName.TrimStart('*'), StringComparison.InvariantCultureIgnoreCase))
                    {
                        allowedState = item.AllowedStates;
                        visibleState = item.VisibleStates;
                        var noUnique = name.Substring(0, name.Length - item.ItemName.TrimStart('*').Length).Split('.')[0];
                        if (m_nameCache.ContainsKey(noUnique))
                            noUnique = String.Format("[{0}]", m_nameCache[noUnique]);
                        name = item.ItemAlias.TrimEnd('*') + noUnique;
                        showNode = true;
                        break;
                    }
                    else
                        if (item.ItemName.EndsWith("*")
                            && name.StartsWith(item.ItemName.TrimEnd('*'), StringComparison.InvariantCultureIgnoreCase))
                        {
                            allowedState = item.AllowedStates;
                            visibleState = item.VisibleStates;
                            String noUnique;
                            if (item.RemoveNoUniquePart)
                                noUnique = name.Substring(item.ItemName.TrimEnd('*').Length).Split('.')[0];
                            else
                                noUnique = name;
                            String param = "";
                            if (noUnique.Contains("#"))
                            {
                                String[] buff = noUnique.Split('#');
                                noUnique = buff[0];
                                buff[0] = "";
                                // buff[0] is blanked, but the Join starts at index 1, so only the
                                // parts after the first '#' end up comma-joined in param.
                                param = String.Join(",", buff, 1, buff.Length - 1);
                            }
                            if (m_nameCache.ContainsKey(noUnique))
                                noUnique = String.Format("[{0}]", m_nameCache[noUnique]);
                            if (!Misc.IsStringEmpty(param))
                                noUnique = String.Format("{0} [{1}]", noUnique, param);
                            name = item.ItemAlias.TrimEnd('*') + noUnique;
                            showNode = true;
                            break;
                        }
                        else
                        if (name.Equals(item.ItemName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            allowedState = item.AllowedStates;
                            visibleState = item.VisibleStates;
                            name = item.ItemAlias;
                            showNode = true;
                            break;
                        }
                // Files that matched no rule are not shown.
                if (showNode)
                {
                    var node = parent.Nodes.Add(file, name);
                    node.Tag = new NodeData(node, file, true, allowedState, visibleState);
                    EvalIcon(node);
                }
            }
        }

        /// <summary>
        /// Получить размер директории
        /// </summary>
        private static Int64 GetDirectorySize(String path)
        {
            // Sums the lengths of all files in the folder and in every nested folder. A folder
            // with no files anywhere gives 0. Access or missing-folder errors from
            // GetFiles/GetDirectories propagate to the caller.
            Int64 result = 0;
            var files = Directory.GetFiles(path);
            foreach (var file in files)
                result += new FileInfo(file).Length;

            var dirs = Directory.GetDirectories(path);
            foreach (var dir in dirs)
                result += GetDirectorySize(dir);

            return result;
        }

        /// <summary>
        /// Changes the State of the node the context menu was opened for. Nothing happens without
        /// an active node, without NodeData, or when the state is already the requested one.
        /// </summary>
        private void AttemptSetNodeState(NodeState state)
        {
            if (cacheTree.ActiveNode == null)
                return;

            var data = cacheTree.ActiveNode.Tag as NodeData;
            if (data == null || data.State == state)
                return;

            data.State = state;
        }

        /// <summary>
        /// Shared by both "Удалить" menu items.
        /// </summary>
        private void deleteItem_Click(object sender, EventArgs e)
        {
            AttemptSetNodeState(NodeState.Delete);
        }

        /// <summary>
        /// Shared by both "Отменить" menu items; it returns the node to NodeState.None.
        /// </summary>
        private void unDeleteItem_Click(object sender, EventArgs e)
        {
            AttemptSetNodeState(NodeState.None);
        }

        /// <summary>
        /// Shared by both "Выгрузить" items, for files and folders alike.
        /// </summary>
        private void unloadFileItem_Click(object sender, EventArgs e)
        {
            AttemptSetNodeState(NodeState.Unload);
        }

        /// <summary>
        /// Cancels the menu when there is no active node or it has no NodeData. Otherwise item
        /// visibility follows the node's VisibleStates bits and IsFile. Delete shows the delete
        /// item, Unload shows the unload item, and either one shows the cancel item. For example,
        /// the print cache node, visible only for Delete, shows just the folder delete and cancel
        /// items.
        /// </summary>
        private void contextMenu_Opening(object sender, CancelEventArgs e)
        {
            if (cacheTree.ActiveNode == null)
            {
                e.Cancel = true;
                return;
            }

            var data = cacheTree.ActiveNode.Tag as NodeData;
            if (data == null)
            {
                e.Cancel = true;
                return;
            }

            var allowed = (data.VisibleStates & NodeState.Delete) > 0;
            var allowedUnload = (data.VisibleStates & NodeState.Unload) > 0;

            cancelFileItem.Visible = data.IsFile && (allowed || allowedUnload);
            deleteFileItem.Visible = data.IsFile && allowed;
            cancelDirectoryItem.Visible = !data.IsFile && (allowed || allowedUnload);
            deleteDirectoryItem.Visible = !data.IsFile && allowed;
            unloadFileItem.Visible = data.IsFile && allowedUnload;
            unloadDirectoryItem.Visible = !data.IsFile && allowedUnload;
        }

        private void cacheTree_MouseClick(object sender, MouseEventArgs e)
        {
            // Only the right button opens the menu here; the node under the cursor is made active
            // first, because contextMenu_Opening and AttemptSetNodeState work on ActiveNode.
            if (e.Button != MouseButtons.Right)
                return;

            var node = cacheTree.GetNodeFromPoint(e.Location);
            if (node != null)
            {
                cacheTree.ActiveNode = node;
                node.Selected = true;
                contextMenu.Show(cacheTree, e.X + 5, e.Y);
            }
        }

        /// <summary>
        /// Returns the NodeData of leaves whose State equals the requested one. A node with
        /// children is only descended into; its own State is not checked, so a folder with child
        /// nodes takes part in an operation only through its leaves.
        /// </summary>
        private static NodeData[] GetNodesData(TreeNodesCollection nodesColl, NodeState state)
        {
            var result = new List<NodeData>();
            foreach (UltraTreeNode node in nodesColl)
                if (node.HasNodes)
                    result.AddRange(GetNodesData(node.Nodes, state));
                else
                {
                    var data = node.Tag as NodeData;
                    if (data != null && data.State == state)
                        result.Add(data);
                }

            return result.ToArray();
        }

        /// <summary>
        /// Удалить файлы
        /// </summary>
        private Boolean DeleteItems()
        {
            // Returns false when nothing is marked for deletion or the user declines. Returns true
            // once the deletion worker has run and its wait window has closed, which makes
            // exectool rebuild the tree.
            var nodes = GetNodesData(cacheTree.Nodes, NodeState.Delete);
            if (nodes.Length == 0)
                return false;

            if (MessageBox.Show("Вы действительно хотите удалить все выделенные элементы?",
                "Внимание",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Warning) != DialogResult.Yes)
                return false;

            m_messageForm = new FormMessage("Подождите", "Удаление из кэша");
            Utils.StartToWork(DeleteDataDoWork, DeleteDataCompleted, nodes);
            // ShowDialog blocks until DeleteDataCompleted closes the wait window.
            m_messageForm.ShowDialog();

            return true;
        }

        private void DeleteDataDoWork(object sender, DoWorkEventArgs args)
        {
            // Each marked path is deleted on its own: a failure is logged and the remaining items
            // are still processed, and no failure reaches the user.
            var nodes = args.Argument as NodeData[];
            if (nodes == null)
                return;
            foreach (var node in nodes)
                try
                {
                    if (node.IsFile)
                        File.Delete(node.Path);
                    else
                        Directory.Delete(node.Path, true);
                }
                catch (Exception ex)
                {
                    ClientLogger.Error(String.Format("Ошибка удаления из кэша {0}", ex.Message));
                }
        }

        /// <summary>
        /// Closing the modal wait window lets DeleteItems continue after its ShowDialog call.
        /// </summary>
        private void DeleteDataCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            m_messageForm.Close();
        }

        /// <summary>
        /// Копировать директорию
        /// </summary>
        private static void CopyDirectory(String srcDir, String destDir, Boolean skipExisting)
        {
            // Copies the source tree into destDir, creating folders as needed, and does nothing
            // when the source is missing. With skipExisting, files already at the destination are
            // kept; otherwise they are overwritten.
            if (!Directory.Exists(srcDir))
                return;

            // Backslashes are trimmed from both ends so the "{0}\\{1}" joins below do not produce
            // doubled separators at the end.
            destDir = destDir.Trim('\\');
            if (!Directory.Exists(destDir))
                Directory.CreateDirectory(destDir);
            // Subfolders are copied recursively before the files at this level.
            var subDirs = Directory.GetDirectories(srcDir);
            foreach (var subDir in subDirs)
                CopyDirectory(subDir, String.Format("{0}\\{1}", destDir, Path.GetFileName(subDir)), skipExisting);

            {
                var files = Directory.GetFiles(srcDir);
                foreach (var file in files)
                {
                    var destFile = String.Format("{0}\\{1}", destDir, Path.GetFileName(file));
                    if (!skipExisting || !File.Exists(destFile))
                        File.Copy(file, destFile, true);
                }
            }
        }

        /// <summary>
        /// Writes description.xml with one element per setting (SQL server, database, application
        /// server, program version and the version from Utils.GetBksVersion), each value kept in a
        /// "data" attribute. CheckDescription later compares these with the importing machine's
        /// values.
        /// </summary>
        private static void CreateDescription(String tempFolderPath)
        {
            var bksVersion = Utils.GetBksVersion();
            var itemsArray = new[]
                {
                    new[] {"sqlserver", SmartClientSettings.SqlServer},
                    new[] {"database", SmartClientSettings.DataBase},
                    new[] {"appserver", SmartClientSettings.AppServer},
                    new[] {"smartVersion", Application.ProductVersion},
                    new[] {"bksVersion", bksVersion}
                };

            var xDoc = new XmlDocument();
            var root = xDoc.CreateElement(ROOT_NAME);
            xDoc.AppendChild(root);
            foreach (var itemArray in itemsArray)
            {
                var item = xDoc.CreateElement(itemArray[0]);
                var attr = xDoc.CreateAttribute("data");
                attr.Value = itemArray[1];
                item.Attributes.Append(attr);
                root.AppendChild(item);
            }

            xDoc.Save(String.Format("{0}\\{1}", tempFolderPath, DESCRIPTION_FILE_NAME));
        }

        /// <summary>
        /// Выгрузить файлы
        /// </summary>
        private Boolean UnloadItems()
        {
            // Returns false only when nothing is marked for export. A cancelled save dialog, a
            // completed export and a caught exception all return true, so exectool resets the node
            // states in each of these cases.
            try
            {
                var nodes = GetNodesData(cacheTree.Nodes, NodeState.Unload);
                if (nodes.Length == 0)
                    return false;

                // Default file name built from the current database name and today's date as
                // day_month_year in square brackets.
                saveFileDialog.FileName = String.Format("smart_[{0}]_[{1}]",
                    SmartClientSettings.DataBase,
                    DateTime.Now.ToString("dd_MM_yyyy"));
                if (saveFileDialog.ShowDialog() != DialogResult.OK)
                    return true;

                // Passed to UnloadDataDoWork through the field, because only the marked nodes go
                // in as the worker argument.
                m_workingFile = saveFileDialog.FileName;
                m_messageForm = new FormMessage("Подождите", "Выгрузка данных в файл");
                Utils.StartToWork(UnloadDataDoWork, UnloadDataCompleted, nodes);
                m_messageForm.ShowDialog();

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("Ошибка выгрузки файлов. \r\n{0}", ex.Message),
                    "Ошибка",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return true;
            }
        }

        private void UnloadDataDoWork(object sender, DoWorkEventArgs args)
        {
            // Подготовить путь выгрузки
            // Выгрузить данные общего кэша в общую папку tempPath\Common
            // Выгрузить данные кэша пользователя в локальную папку tempPath\User и сжать tempPath в FileName
            var nodes = args.Argument as NodeData[];
            // Guards against an empty or wrong argument; the text set in Result is shown by
            // UnloadDataCompleted.
            if (nodes == null || nodes.Length == 0)
            {
                args.Result = "Нет файлов для выгрузки";
                return;
            }

            try
            {
                // Добавляем расширение
                if (!m_workingFile.EndsWith(".smdz", StringComparison.InvariantCultureIgnoreCase))
                    m_workingFile += ".smdz";

                // Staging tree Temporary\Unload with Common and User subfolders. It is not emptied
                // first, and it is deleted only after packing succeeds.
                var tempDir = Mapper.DirPath(@"Temporary\Unload");
                if (!Directory.Exists(tempDir))
                    Directory.CreateDirectory(tempDir);

                var commonDir = String.Format(@"{0}\Common", tempDir);
                if (!Directory.Exists(commonDir))
                    Directory.CreateDirectory(commonDir);

                var userDir = String.Format(@"{0}\User", tempDir);
                if (!Directory.Exists(userDir))
                    Directory.CreateDirectory(userDir);

                // Paths under the user cache keep their path relative to Mapper.DirPath("") inside
                // User. Every other path is cut by the length of Mapper.BasePath and placed inside
                // Common. The user prefix is tested first.
                var fileBasePath = Mapper.DirPath("");
                var commonBasePath = Mapper.BasePath;

                foreach (var node in nodes)
                    if (node.Path.StartsWith(fileBasePath))
                    {
                        var newPath = node.Path.Substring(fileBasePath.Length);
                        newPath = String.Format("{0}\\{1}", userDir, newPath);
                        var newDir = Path.GetDirectoryName(newPath);
                        if (!Directory.Exists(newDir))
                            Directory.CreateDirectory(newDir);
                        // A marked folder is copied recursively with overwrite; a marked file is
                        // copied over any earlier staged copy.
                        if (Directory.Exists(node.Path))
                            CopyDirectory(node.Path, newPath, false);
                        else
                            File.Copy(node.Path, newPath, true);
                    }
                    else
                    {
                        var newPath = node.Path.Substring(commonBasePath.Length);
                        newPath = String.Format("{0}\\{1}", commonDir, newPath);
                        var newDir = Path.GetDirectoryName(newPath);
                        if (!Directory.Exists(newDir))
                            Directory.CreateDirectory(newDir);
                        if (Directory.Exists(node.Path))
                            CopyDirectory(node.Path, newDir, false);
                        else
                            File.Copy(node.Path, newPath, true);
                    }
                // Written last, at the staging root next to Common and User, where
                // CheckDescription expects it after unpacking.
                CreateDescription(tempDir);

                // An empty Result means success to UnloadDataCompleted. When packing fails, the
                // staging folder stays and the error text is returned.
                if (KSZipHandler.ZipDirectory(tempDir, m_workingFile, ZIP_PASSWORD))
                {
                    Directory.Delete(tempDir, true);
                    args.Result = "";
                }
                else
                    args.Result = "Ошибка упаковки файлов";
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка упаковки файлов", ex);
                args.Result = String.Format("Ошибка упаковки выгружаемых файлов.\r\n{0}", ex.Message);
            }
        }

        /// <summary>
        /// Shows an error only for a non-empty string result; success shows nothing.
        /// </summary>
        private void UnloadDataCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            m_messageForm.Close();
            var result = args.Result as String;
            if (!Misc.IsStringEmpty(result))
                MessageBox.Show(result, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Loads description.xml from the unpacked package, and throws when the root element is
        /// missing. Each of the five known elements is read case-insensitively; a missing element
        /// compares as an empty string. When any value differs from the current settings,
        /// FormLoadCompare lists (label, package value, current value) rows, and the import goes on
        /// only if that dialog returns Yes.
        /// </summary>
        private static Boolean CheckDescription(String tempPath)
        {
            var xDoc = new XmlDocument();
            xDoc.Load(String.Format("{0}\\{1}", tempPath, DESCRIPTION_FILE_NAME));
            var roots = xDoc.GetElementsByTagName(ROOT_NAME);
            if (roots.Count == 0)
            {
                ClientLogger.Error("В XML описании не найден корневой элемент");
                throw new ArgumentException("Неверная структура пакета");
            }
            else
            {
                var root = roots[0];
                var cachedDataBase = "";
                var cachedSqlServer = "";
                var cachedBksVersion = "";
                var cachedAppServer = "";
                var cachedSmartVersion = "";
                foreach (XmlNode item in root.ChildNodes)
                    if (item.Name.Equals("sqlserver", StringComparison.InvariantCultureIgnoreCase))
                        cachedSqlServer = item.Attributes["data"].Value;
                    else
                        if (item.Name.Equals("database", StringComparison.InvariantCultureIgnoreCase))
                            cachedDataBase = item.Attributes["data"].Value;
                        else
                            if (item.Name.Equals("appserver", StringComparison.InvariantCultureIgnoreCase))
                                cachedAppServer = item.Attributes["data"].Value;
                            else
                                if (item.Name.Equals("smartversion", StringComparison.InvariantCultureIgnoreCase))
                                    cachedSmartVersion = item.Attributes["data"].Value;
                                else
                                    if (item.Name.Equals("bksversion", StringComparison.InvariantCultureIgnoreCase))
                                        cachedBksVersion = item.Attributes["data"].Value;

                // Read once more here so the package's version is compared with the version on
                // this machine.
                var bksVersion = Utils.GetBksVersion();

                // Собственно проверка
                var diff = new List<String[]>();
                if (!SmartClientSettings.SqlServer.Equals(cachedSqlServer, StringComparison.InvariantCultureIgnoreCase))
                    diff.Add(new[] { "Сервер базы данных", cachedSqlServer, SmartClientSettings.SqlServer });
                if (!SmartClientSettings.DataBase.Equals(cachedDataBase, StringComparison.InvariantCultureIgnoreCase))
                    diff.Add(new[] { "База данных", cachedDataBase, SmartClientSettings.DataBase });
                if (!SmartClientSettings.AppServer.Equals(cachedAppServer, StringComparison.InvariantCultureIgnoreCase))
                    diff.Add(new[] { "Сервер приложений", cachedAppServer, SmartClientSettings.AppServer });
                if (!Application.ProductVersion.Equals(cachedSmartVersion, StringComparison.InvariantCultureIgnoreCase))
                    diff.Add(new[] { "Версия SmartБюджет", cachedSmartVersion, Application.ProductVersion });
                if (!bksVersion.Equals(cachedBksVersion, StringComparison.InvariantCultureIgnoreCase))
                    diff.Add(new[] { "Версия Бюджет-КС", cachedBksVersion, bksVersion });

                if (diff.Count > 0)
                {
                    var form = new FormLoadCompare(diff.ToArray());
                    return form.ShowDialog() == DialogResult.Yes;
                }
                return true;
            }
        }

        /// <summary>
        /// Загрузка данных
        /// </summary>
        private void LoadData()
        {
            // Yes replaces existing files, No keeps them, and Cancel stops before anything is
            // unpacked. The resulting skipExisting flag is boxed and passed through every later
            // step of the chain.
            if (openFileDialog.ShowDialog() != DialogResult.OK)
                return;
            var dialogResult = MessageBox.Show("Заменять файлы при совпадении?",
                "Внимание",
                MessageBoxButtons.YesNoCancel,
                MessageBoxIcon.Warning);
            if (dialogResult == DialogResult.Cancel)
                return;
            var skipExisting = dialogResult == DialogResult.No;

            try
            {
                m_workingFile = openFileDialog.FileName;
                // Import staging folder inside the user cache; it is removed by the unpack, check
                // or copy step, whichever ends the chain.
                m_tempPath = Mapper.DirPath(@"Temporary\Load");

                m_messageForm = new FormMessage("Подождите", "Распаковка данных");
                // Only the unpack step starts here; UnpackDataCompleted starts the copy step after
                // the description check.
                Utils.StartToWork(UnpackDataDoWork, UnpackDataCompleted, skipExisting);
                m_messageForm.ShowDialog();
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка загрузки файлов ", ex);
                MessageBox.Show(String.Format("Ошибка загрузки файлов. \r\n{0}", ex.Message),
                    "Ошибка",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// On success, Result carries the boxed skipExisting flag forward. On an unzip failure or
        /// an exception, Result stays null, which UnpackDataCompleted treats as an unpack error.
        /// </summary>
        private void UnpackDataDoWork(object sender, DoWorkEventArgs args)
        {
            try
            {
                if (!KSZipHandler.UnZipToDirectory(openFileDialog.FileName, m_tempPath, ZIP_PASSWORD))
                {
                    ClientLogger.Error("Ошибка распаковки файлов");
                    args.Result = null;
                    return;
                }

                args.Result = args.Argument;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка распаковки", ex);
            }
        }

        private void UnpackDataCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            m_messageForm.Close();
            // Cleared before a second wait window is created for the copy step.
            m_messageForm = null;
            // A null result means unpacking failed, so the staging folder is removed and the user
            // is told.
            if (args.Result == null)
            {
                Directory.Delete(m_tempPath, true);
                MessageBox.Show("Ошибка распаковки файлов.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // A mismatch the user declines ends the import silently after the staging folder is
            // removed.
            if (!CheckDescription(m_tempPath))
            {
                Directory.Delete(m_tempPath, true);
                return;
            }

            m_messageForm = new FormMessage("Подождите", "Загрузка файлов");
            // args.Result still holds the boxed skipExisting flag from UnpackDataDoWork.
            Utils.StartToWork(LoadDataDoWork, LoadDataCompleted, args.Result);
            m_messageForm.ShowDialog();
        }

        private void LoadDataDoWork(object sender, DoWorkEventArgs args)
        {
            try
            {
                // Both Common and User are measured first; when the package holds no bytes, the
                // staging folder is removed and Result stays null, which LoadDataCompleted treats
                // as success.
                var skipExisting = (Boolean)args.Argument;
                var commonDir = String.Format(@"{0}\Common", m_tempPath);
                var userDir = String.Format(@"{0}\User", m_tempPath);
                var commonSize = GetDirectorySize(commonDir);
                var userSize = GetDirectorySize(userDir);
                if (commonSize + userSize == 0)
                {
                    Directory.Delete(m_tempPath, true);
                    return;
                }

                if (commonSize > 0)
                {
                    // Of the shared data, only the DICTIONARIES folder is restored, into
                    // BasePath\local\DICTIONARIES; everything else under Common except
                    // smartbudget.config is left behind.
                    var directories = new[]
                        {
                            "DICTIONARIES"
                        };
                    foreach (var directory in directories)
                    {
                        var directoryPath = String.Format(@"{0}\{1}", commonDir, directory);
                        if (Directory.Exists(directoryPath))
                        {
                            CopyDirectory(directoryPath,
                                String.Format(@"{0}\local\{1}", Mapper.BasePath, directory),
                                skipExisting);
                        }
                    }

                    var files = new[] { "smartbudget.config" };
                    foreach (var file in files)
                    {
                        var filePath = String.Format(@"{0}\{1}", commonDir, file);
                        var destPath = String.Format(@"{0}\{1}", Mapper.BasePath, file);
                        // The config file is copied if the package has one, and then only when
                        // existing files are to be replaced or there is no config yet.
                        if (File.Exists(filePath) && (!skipExisting || !File.Exists(destPath)))
                            File.Copy(filePath, destPath, true);
                    }
                }

                if (userSize > 0)
                {
                    // The User part is merged over the user cache root, keeping its relative
                    // layout.
                    CopyDirectory(userDir, Mapper.DirPath(""), skipExisting);
                }
                Directory.Delete(m_tempPath, true);
            }
            catch (Exception ex)
            {
                // The exception text becomes the result shown by LoadDataCompleted; the staging
                // folder is not removed on this path.
                args.Result = ex.Message;
            }
        }

        /// <summary>
        /// On an error, shows the message and leaves the tree as it was. On success, clears and
        /// rebuilds the tree so it shows the imported files, then advises a restart.
        /// </summary>
        private void LoadDataCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            m_messageForm.Close();
            if (args.Result != null)
            {
                MessageBox.Show(String.Format("Ошибка загрузки файлов. \r\n{0}", args.Result as String),
                    "Ошибка",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return;
            }

            cacheTree.Nodes.Clear();
            InitCacheManager();
            MessageBox.Show("Для корректной работы программы с новыми данными,\r\n" +
                "настоятельно рекомендуется перезапустить SmartБюджет",
                "Ошибка",
                MessageBoxButtons.OK,
                MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Sets State to None on the node and every descendant, children first. Every node in the
        /// subtree must carry NodeData, as BuildCacheTree sets on each one; a null Tag throws.
        /// </summary>
        private static void ResetLeafState(UltraTreeNode node)
        {
            if (node.HasNodes)
                foreach (UltraTreeNode childNode in node.Nodes)
                    ResetLeafState(childNode);
            var data = node.Tag as NodeData;
            data.State = NodeState.None;
        }

        /// <summary>
        /// Returns the topmost checked nodes: a checked node is taken without looking at its
        /// children, and only unchecked nodes are searched deeper.
        /// </summary>
        private static UltraTreeNode[] GetCheckedNodes(TreeNodesCollection nodes)
        {
            var result = new List<UltraTreeNode>();
            foreach (UltraTreeNode node in nodes)
            {
                if (node.CheckedState == CheckState.Checked)
                    result.Add(node);
                else
                    result.AddRange(GetCheckedNodes(node.Nodes));
            }

            return result.ToArray();
        }

        /// <summary>
        /// Sets the check state of every node at this level. Deeper levels are walked here only
        /// when unchecking; when checking, children change through cacheTree_AfterCheck.
        /// </summary>
        private static void SetNodesState(TreeNodesCollection nodes, Boolean state)
        {
            foreach (UltraTreeNode node in nodes)
            {
                node.CheckedState = state ? CheckState.Checked : CheckState.Unchecked;

                if (!state && node.HasNodes)
                    SetNodesState(node.Nodes, state);
            }
        }

        private void toolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
        {
            // Tool keys are compared in lower case, so "closeTool" from the designer matches
            // "closetool".
            switch (e.Tool.Key.ToLower())
            {
                case "closetool":
                    Close();
                    break;

                case "selectall":
                    SetNodesState(cacheTree.Nodes, true);
                    break;

                case "deselectall":
                    SetNodesState(cacheTree.Nodes, false);
                    break;

                case "loaddata":
                    LoadData();
                    break;

                case "clearall":
                    try
                    {
                        // Resets the whole subtree of each topmost checked node, so marks on
                        // nested leaves are cleared as well.
                        var checkedNodes = GetCheckedNodes(cacheTree.Nodes);
                        foreach (var node in checkedNodes)
                            ResetLeafState(node);
                    }
                    catch (Exception exception)
                    {
                        ClientLogger.Error("Ошибка сброса состояния.", exception);
                        MessageBox.Show(String.Format("Ошибка сброса. \r\n{0}", exception.Message),
                            "Ошибка",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }
                    break;

                case "markdelete":
                    try
                    {
                        // Marks only the topmost checked nodes, without checking their
                        // AllowedStates; DeleteItems then collects leaves in the Delete state.
                        var checkedNodes = GetCheckedNodes(cacheTree.Nodes);
                        foreach (var node in checkedNodes)
                        {
                            var data = node.Tag as NodeData;
                            data.State = NodeState.Delete;
                        }
                    }
                    catch (Exception exception)
                    {
                        ClientLogger.Error("Ошибка отметки для удаления.", exception);
                        MessageBox.Show(String.Format("Ошибка отметки для удаления. \r\n{0}",
                            exception.Message),
                            "Ошибка",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }
                    break;

                case "markunload":
                    try
                    {
                        // Like markdelete, this marks only the topmost checked nodes; the tool
                        // itself is disabled on load when the session is not authorized.
                        var checkedNodes = GetCheckedNodes(cacheTree.Nodes);
                        foreach (var node in checkedNodes)
                        {
                            var data = node.Tag as NodeData;
                            data.State = NodeState.Unload;
                        }
                    }
                    catch (Exception exception)
                    {
                        ClientLogger.Error("Ошибка отметки для выгрузки.", exception);
                        MessageBox.Show(String.Format("Ошибка отметки для выгрузки. \r\n{0}",
                            exception.Message),
                            "Ошибка",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }
                    break;

                case "exectool":
                    // Deletion runs first, then export for authorized sessions. After a deletion,
                    // the tree is rebuilt from disk, which also drops all other marks. Without
                    // one, a true result from UnloadItems resets every node's state.
                    var deletedItems = DeleteItems();
                    var unloadedItems = false;
                    if (SmartClientSettings.Authorized)
                        unloadedItems = UnloadItems();
                    if (deletedItems)
                    {
                        cacheTree.Nodes.Clear();
                        InitCacheManager();
                    }
                    else
                        if (unloadedItems)
                            foreach (UltraTreeNode node in cacheTree.Nodes)
                                ResetLeafState(node);

                    break;
            }
        }

        /// <summary>
        /// KeyPreview is set in InitializeComponent, so Escape reaches the form even while the tree
        /// has focus.
        /// </summary>
        private void FormSelectTemporary_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
                Close();
        }

        /// <summary>
        /// Checking a node checks its direct children. Unchecking a node unchecks its parent, so
        /// GetCheckedNodes then looks past that parent to whichever siblings are still checked.
        /// </summary>
        private void cacheTree_AfterCheck(object sender, NodeEventArgs e)
        {
            if (e.TreeNode.CheckedState == CheckState.Checked)
            {
                foreach (UltraTreeNode item in e.TreeNode.Nodes)
                    item.CheckedState = CheckState.Checked;
            }
            else
            {
                if (e.TreeNode.Parent != null)
                    e.TreeNode.Parent.CheckedState = CheckState.Unchecked;
            }
        }

        /// <summary>
        /// Opens a local document file for editing on a left double-click, for authorized sessions
        /// only. The file name without its extension must start with "DOCUMENTS_" and contain '#'.
        /// For example, "DOCUMENTS_X#15.xml" gives schema code "DOCUMENTS_X" and document key "15";
        /// a name without '#' makes pnames[1] throw.
        /// </summary>
        private void cacheTree_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || !SmartClientSettings.Authorized)
                return;

            var node = cacheTree.GetNodeFromPoint(e.Location);
            if (node == null)
                return;

            var data = node.Tag as NodeData;
            var name = Path.GetFileNameWithoutExtension(data.Path);
            if (!data.IsFile || !name.StartsWith("DOCUMENTS_", StringComparison.InvariantCultureIgnoreCase))
                return;

            var pnames = name.Split('#');

            var schema = DocumentSchema.PrepareSchema(pnames[0]);
            var manager = ObjectManager.PrepareManager(schema);
            // Stops when no manager can be prepared for the schema; otherwise its data is loaded
            // with a progress display before the document is built.
            if (manager == null)
                return;
            manager.GetManagedWithProgress();

            var document = new Document(schema, pnames[1], null);
            // The editor is opened modally; this handler returns only after it closes.
            var form = new FormEdit(document, true);
            form.ShowDialog();
        }

        /// <summary>
        /// Releases the designer container together with its context menu and toolbar manager.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and wires every event handler used above. The "selectAll" popup
        /// holds clearAll, markDelete and markUnload, and the segmented "execTool" popup holds
        /// loadData. The keys given to the tools here must match the lower-cased cases in
        /// toolbarsManager_ToolClick and the keys read in FormSelectTemporary_Load.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinTree.Override _override1 = new Infragistics.Win.UltraWinTree.Override();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSelectTemporary));
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("UltraToolbar1");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("execTool");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool2 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("selectAll");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("deselectAll");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("closeTool");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("deselectAll");
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool3 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("selectAll");
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("clearAll");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("markDelete");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("markUnload");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool7 = new Infragistics.Win.UltraWinToolbars.ButtonTool("markDelete");
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool8 = new Infragistics.Win.UltraWinToolbars.ButtonTool("markUnload");
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool9 = new Infragistics.Win.UltraWinToolbars.ButtonTool("closeTool");
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool10 = new Infragistics.Win.UltraWinToolbars.ButtonTool("clearAll");
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool4 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("execTool");
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool11 = new Infragistics.Win.UltraWinToolbars.ButtonTool("loadData");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool12 = new Infragistics.Win.UltraWinToolbars.ButtonTool("loadData");
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            this.cacheTree = new Infragistics.Win.UltraWinTree.UltraTree();
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cancelFileItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cancelDirectoryItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteFileItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteDirectoryItem = new System.Windows.Forms.ToolStripMenuItem();
            this.unloadFileItem = new System.Windows.Forms.ToolStripMenuItem();
            this.unloadDirectoryItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.toolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._FormSelectTemporary_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FormSelectTemporary_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FormSelectTemporary_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FormSelectTemporary_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            ((System.ComponentModel.ISupportInitialize)(this.cacheTree)).BeginInit();
            this.contextMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).BeginInit();
            this.SuspendLayout();
            // 
            // cacheTree
            // 
            this.cacheTree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cacheTree.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.cacheTree.Location = new System.Drawing.Point(12, 29);
            this.cacheTree.Name = "cacheTree";
            this.cacheTree.NodeConnectorColor = System.Drawing.SystemColors.ControlDark;
            _override1.AllowCopy = Infragistics.Win.DefaultableBoolean.False;
            _override1.AllowCut = Infragistics.Win.DefaultableBoolean.False;
            _override1.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            _override1.AllowPaste = Infragistics.Win.DefaultableBoolean.False;
            _override1.NodeStyle = Infragistics.Win.UltraWinTree.NodeStyle.CheckBox;
            this.cacheTree.Override = _override1;
            this.cacheTree.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
            this.cacheTree.Size = new System.Drawing.Size(504, 256);
            this.cacheTree.TabIndex = 0;
            this.cacheTree.MouseClick += new System.Windows.Forms.MouseEventHandler(this.cacheTree_MouseClick);
            this.cacheTree.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.cacheTree_MouseDoubleClick);
            this.cacheTree.AfterCheck += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.cacheTree_AfterCheck);
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cancelFileItem,
            this.cancelDirectoryItem,
            this.deleteFileItem,
            this.deleteDirectoryItem,
            this.unloadFileItem,
            this.unloadDirectoryItem});
            this.contextMenu.Name = "contextMenu";
            this.contextMenu.Size = new System.Drawing.Size(140, 136);
            this.contextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenu_Opening);
            // 
            // cancelFileItem
            // 
            this.cancelFileItem.Image = Properties.Resources.doc;
            this.cancelFileItem.Name = "cancelFileItem";
            this.cancelFileItem.Size = new System.Drawing.Size(139, 22);
            this.cancelFileItem.Text = "Отменить";
            this.cancelFileItem.Click += new System.EventHandler(this.unDeleteItem_Click);
            // 
            // cancelDirectoryItem
            // 
            this.cancelDirectoryItem.Image = Properties.Resources.folder;
            this.cancelDirectoryItem.Name = "cancelDirectoryItem";
            this.cancelDirectoryItem.Size = new System.Drawing.Size(139, 22);
            this.cancelDirectoryItem.Text = "Отменить";
            this.cancelDirectoryItem.Click += new System.EventHandler(this.unDeleteItem_Click);
            // 
            // deleteFileItem
            // 
            this.deleteFileItem.Image = ((System.Drawing.Image)(resources.GetObject("deleteFileItem.Image")));
            this.deleteFileItem.Name = "deleteFileItem";
            this.deleteFileItem.Size = new System.Drawing.Size(139, 22);
            this.deleteFileItem.Text = "Удалить";
            this.deleteFileItem.Click += new System.EventHandler(this.deleteItem_Click);
            // 
            // deleteDirectoryItem
            // 
            this.deleteDirectoryItem.Image = Properties.Resources.folder_del;
            this.deleteDirectoryItem.Name = "deleteDirectoryItem";
            this.deleteDirectoryItem.Size = new System.Drawing.Size(139, 22);
            this.deleteDirectoryItem.Text = "Удалить";
            this.deleteDirectoryItem.Click += new System.EventHandler(this.deleteItem_Click);
            // 
            // unloadFileItem
            // 
            this.unloadFileItem.Image = Properties.Resources.doc_unload;
            this.unloadFileItem.Name = "unloadFileItem";
            this.unloadFileItem.Size = new System.Drawing.Size(139, 22);
            this.unloadFileItem.Text = "Выгрузить";
            this.unloadFileItem.Click += new System.EventHandler(this.unloadFileItem_Click);
            // 
            // unloadDirectoryItem
            // 
            this.unloadDirectoryItem.Image = Properties.Resources.folder_unload;
            this.unloadDirectoryItem.Name = "unloadDirectoryItem";
            this.unloadDirectoryItem.Size = new System.Drawing.Size(139, 22);
            this.unloadDirectoryItem.Text = "Выгрузить";
            this.unloadDirectoryItem.Click += new System.EventHandler(this.unloadFileItem_Click);
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.Filter = "Пакет файлов SmartБюджет (*.smdz)|*.smdz";
            // 
            // openFileDialog
            // 
            this.openFileDialog.Filter = "Пакет файлов SmartБюджет (*.smdz)|*.smdz";
            // 
            // toolbarsManager
            // 
            this.toolbarsManager.DesignerFlags = 1;
            this.toolbarsManager.DockWithinContainer = this;
            this.toolbarsManager.LockToolbars = true;
            this.toolbarsManager.ShowFullMenusDelay = 500;
            ultraToolbar1.DockedColumn = 0;
            ultraToolbar1.DockedRow = 0;
            ultraToolbar1.FloatingLocation = new System.Drawing.Point(50, 162);
            ultraToolbar1.FloatingSize = new System.Drawing.Size(122, 46);
            ultraToolbar1.Text = "UltraToolbar1";
            popupMenuTool1.InstanceProps.IsFirstInGroup = true;
            popupMenuTool2.InstanceProps.IsFirstInGroup = true;
            buttonTool2.InstanceProps.IsFirstInGroup = true;
            ultraToolbar1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            popupMenuTool1,
            popupMenuTool2,
            buttonTool1,
            buttonTool2});
            this.toolbarsManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar1});
            this.toolbarsManager.ToolbarSettings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            this.toolbarsManager.ToolbarSettings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
            this.toolbarsManager.ToolbarSettings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
            this.toolbarsManager.ToolbarSettings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
            this.toolbarsManager.ToolbarSettings.AllowDockTop = Infragistics.Win.DefaultableBoolean.False;
            this.toolbarsManager.ToolbarSettings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            this.toolbarsManager.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            appearance1.Image = Properties.Resources.unmark;
            buttonTool3.SharedProps.AppearancesSmall.Appearance = appearance1;
            buttonTool3.SharedProps.Caption = "Снять выделение";
            popupMenuTool3.DropDownArrowStyle = Infragistics.Win.UltraWinToolbars.DropDownArrowStyle.Segmented;
            appearance2.Image = Properties.Resources.galka;
            popupMenuTool3.InstanceProps.AppearancesSmall.Appearance = appearance2;
            appearance3.Image = "folder.ico";
            popupMenuTool3.Settings.Appearance = appearance3;
            appearance4.Image = Properties.Resources.galka;
            popupMenuTool3.SharedProps.AppearancesSmall.Appearance = appearance4;
            popupMenuTool3.SharedProps.Caption = "Выделить все";
            popupMenuTool3.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            popupMenuTool3.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool4,
            buttonTool5,
            buttonTool6});
            appearance5.Image = Properties.Resources.folder_del;
            buttonTool7.SharedProps.AppearancesSmall.Appearance = appearance5;
            buttonTool7.SharedProps.Caption = "Отметить для удаления";
            appearance6.Image = Properties.Resources.folder_unload;
            buttonTool8.SharedProps.AppearancesSmall.Appearance = appearance6;
            buttonTool8.SharedProps.Caption = "Отметить для выгрузки";
            appearance7.Image = Properties.Resources.exit;
            buttonTool9.SharedProps.AppearancesSmall.Appearance = appearance7;
            buttonTool9.SharedProps.Caption = "Закрыть";
            appearance8.Image = Properties.Resources.folder;
            buttonTool10.SharedProps.AppearancesSmall.Appearance = appearance8;
            buttonTool10.SharedProps.Caption = "Сбросить состояние";
            popupMenuTool4.DropDownArrowStyle = Infragistics.Win.UltraWinToolbars.DropDownArrowStyle.Segmented;
            appearance9.Image = Properties.Resources.eod;
            popupMenuTool4.Settings.Appearance = appearance9;
            popupMenuTool4.Settings.ToolDisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            appearance10.Image = Properties.Resources.eod;
            popupMenuTool4.SharedProps.AppearancesSmall.Appearance = appearance10;
            popupMenuTool4.SharedProps.Caption = "Выполнить";
            popupMenuTool4.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool11});
            appearance11.Image = Properties.Resources.folder_open;
            buttonTool12.SharedProps.AppearancesSmall.Appearance = appearance11;
            buttonTool12.SharedProps.Caption = "Загрузить...";
            this.toolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool3,
            popupMenuTool3,
            buttonTool7,
            buttonTool8,
            buttonTool9,
            buttonTool10,
            popupMenuTool4,
            buttonTool12});
            this.toolbarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.toolbarsManager_ToolClick);
            // 
            // _FormSelectTemporary_Toolbars_Dock_Area_Right
            // 
            this._FormSelectTemporary_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormSelectTemporary_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._FormSelectTemporary_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._FormSelectTemporary_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormSelectTemporary_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(528, 23);
            this._FormSelectTemporary_Toolbars_Dock_Area_Right.Name = "_FormSelectTemporary_Toolbars_Dock_Area_Right";
            this._FormSelectTemporary_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 270);
            this._FormSelectTemporary_Toolbars_Dock_Area_Right.ToolbarsManager = this.toolbarsManager;
            // 
            // _FormSelectTemporary_Toolbars_Dock_Area_Left
            // 
            this._FormSelectTemporary_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormSelectTemporary_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._FormSelectTemporary_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._FormSelectTemporary_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormSelectTemporary_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 23);
            this._FormSelectTemporary_Toolbars_Dock_Area_Left.Name = "_FormSelectTemporary_Toolbars_Dock_Area_Left";
            this._FormSelectTemporary_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 270);
            this._FormSelectTemporary_Toolbars_Dock_Area_Left.ToolbarsManager = this.toolbarsManager;
            // 
            // _FormSelectTemporary_Toolbars_Dock_Area_Bottom
            // 
            this._FormSelectTemporary_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormSelectTemporary_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._FormSelectTemporary_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._FormSelectTemporary_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormSelectTemporary_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 293);
            this._FormSelectTemporary_Toolbars_Dock_Area_Bottom.Name = "_FormSelectTemporary_Toolbars_Dock_Area_Bottom";
            this._FormSelectTemporary_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(528, 0);
            this._FormSelectTemporary_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.toolbarsManager;
            // 
            // _FormSelectTemporary_Toolbars_Dock_Area_Top
            // 
            this._FormSelectTemporary_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormSelectTemporary_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._FormSelectTemporary_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._FormSelectTemporary_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormSelectTemporary_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._FormSelectTemporary_Toolbars_Dock_Area_Top.Name = "_FormSelectTemporary_Toolbars_Dock_Area_Top";
            this._FormSelectTemporary_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(528, 23);
            this._FormSelectTemporary_Toolbars_Dock_Area_Top.ToolbarsManager = this.toolbarsManager;
            // 
            // FormSelectTemporary
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(528, 293);
            this.Controls.Add(this.cacheTree);
            this.Controls.Add(this._FormSelectTemporary_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._FormSelectTemporary_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._FormSelectTemporary_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._FormSelectTemporary_Toolbars_Dock_Area_Bottom);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(500, 300);
            this.Name = "FormSelectTemporary";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Менеджер кэша";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormSelectTemporary_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormSelectTemporary_KeyDown);
            this.Load += new System.EventHandler(this.FormSelectTemporary_Load);
            ((System.ComponentModel.ISupportInitialize)(this.cacheTree)).EndInit();
            this.contextMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
