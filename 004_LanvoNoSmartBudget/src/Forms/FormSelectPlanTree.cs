using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using System.Windows.Forms;

using LanvoNo.SmartBudget.Classes;
using LanvoNo.SmartBudget.KSCommon;

using System.IO;

namespace LanvoNo.SmartBudget.Forms
{
    /// <summary>
    /// Данный класс служит для хранения состояний узла дерева
    /// </summary>
    class NodeData
    {
        /// <summary>
        /// Структура для объявления события StateChanged
        /// </summary>
        /// <param name="node">Узел дерева</param>
        /// <param name="arg">Новое состояние узла</param>
        public delegate void NodeStateHandler(UltraTreeNode node, NodeState arg);
        /// <summary>
        /// Событие, сигнализирующее об изменении состояния узла дерева
        /// </summary>
        public event NodeStateHandler StateChanged;

        /// <summary>
        /// Данный узел представляет файл?
        /// </summary>
        public readonly bool IsFile = true;
        /// <summary>
        /// Путь до файла или каталога в зависимости от того, является ли данный файл узлом файлом или каталогом
        /// </summary>
        public readonly string Path = "";
        /// <summary>
        /// Допустимые состояния узла
        /// </summary>
        private readonly NodeState m_allowedStates = NodeState.None;
        /// <summary>
        /// Видимые состояния узла
        /// </summary>
        public readonly NodeState VisibleStates = NodeState.None;
        /// <summary>
        /// Состояние узла
        /// </summary>
        private NodeState m_state = NodeState.None;
        /// <summary>
        /// ссылка на текущий узел
        /// </summary>
        private readonly UltraTreeNode m_thisNode;
        /// <summary>
        /// Признак того, что данный узел сейчас оповещает подписчиков об изменении своего состояния
        /// </summary>
        private bool m_stateChanging = false;

        /// <summary>
        /// Конструктор объекта NodeData
        /// </summary>
        /// <param name="thisNode">Текущий узел дерева</param>
        /// <param name="dataPath">Ссылка на объект, для которого создается состояние</param>
        /// <param name="isFile">Файл или каталог</param>
        /// <param name="allowedStates">Разрешенные состояния</param>
        /// <param name="visibleStates">Отображаемые состояния</param>
        public NodeData(UltraTreeNode thisNode, string dataPath, bool isFile, NodeState allowedStates, NodeState visibleStates)
        {
            IsFile = isFile;
            m_thisNode = thisNode;
            Path = dataPath;
            m_allowedStates = allowedStates;
            VisibleStates = visibleStates;

            // Root nodes have no parent to follow.
            if (m_thisNode.Parent == null)
                return;

            // Subscribing to the parent here relies on the parent's Tag already holding its
            // NodeData when the child is created, so parents must be built first.
            NodeData parentData = m_thisNode.Parent.Tag as NodeData;
            if (parentData != null)
                parentData.StateChanged += ParentStateChanged;
        }

        /// <summary>
        /// Свойство, возвращающее допустимые состояния
        /// </summary>
        public NodeState AllowedStates
        {
            get 
            {
                if (m_thisNode == null || m_thisNode.Parent == null)
                {
                    return m_allowedStates;
                }

                NodeData parentData = m_thisNode.Parent.Tag as NodeData;

                if (parentData == null)
                {
                    return m_allowedStates;
                }

                // Parent's VisibleStates masks this node's own allowed states; & binds tighter
                // than |, and OR with None adds no bits. A node whose parent shows no states ends
                // up with nothing allowed.
                return m_allowedStates & parentData.VisibleStates | NodeState.None; 
            }
        }

        /// <summary>
        /// Свойство, устанавливающее или возвращающее состояние
        /// </summary>
        public NodeState State
        {
            get { return m_state; }
            set 
            {
                // A value sharing any bit with AllowedStates is stored whole, including bits
                // outside the mask; a value sharing none, including None itself, resets the state
                // to None.
                if ((AllowedStates & value) != 0)
                {
                    m_state = value;
                }
                else
                {
                    m_state = NodeState.None;
                }

                // The icon is recalculated before subscribers are notified, so it reflects the
                // stored state even when the notification cascades.
                FormSelectTemporary.EvalIcon(m_thisNode);
          
                if (StateChanged != null)
                {
                    // While this flag is set, ChildChanged ignores children's echoes, so pushing a
                    // state down to children does not reset this node back to None.
                    m_stateChanging = true;
                    // Subscribers receive the requested value, not the stored m_state, so children
                    // get the requested state and apply their own masks to it.
                    StateChanged(m_thisNode, value);
                    m_stateChanging = false;
                }
            }
        }

        /// <summary>
        /// Привязывает к себе все дочерние узлы дерева. Так задумано, потому что узлы нужно привязывать после того
        /// как мы для всех ноды с файлами посчитали состояния и заполнили дерево
        /// </summary>
        public void BindChilds()
        {
            // Children must already carry NodeData in Tag; a child without it would throw on
            // subscription below.
            if (!m_thisNode.HasNodes) return;

            foreach (UltraTreeNode node in m_thisNode.Nodes)
            {
                NodeData data = node.Tag as NodeData;

                // Subscribing repeatedly adds duplicate handlers, so this should run once per
                // node.
                data.StateChanged += ChildChanged;
            }
        }

        private void ParentStateChanged(UltraTreeNode node, NodeState state)
        {
            // None from the parent is ignored, so clearing a parent leaves children's states
            // untouched.
            if (state == NodeState.None) return;

            // Assigning through State masks the value with this node's AllowedStates and fires
            // this node's own StateChanged, so the change cascades down the subtree.
            State = state;
        }

        private void ChildChanged(UltraTreeNode node, NodeState state)
        {
            // Skipped while this node is itself notifying, since those child changes were caused
            // by this node.
            if (m_stateChanging) return;

            // Any independent change of a child clears this node, because the parent no longer
            // represents its children uniformly. Assigning None also cascades upward to this
            // node's own parent.
            State = NodeState.None;
        }
    }
    #region TreeItemDescription

    /// <summary>
    /// Класс содержит информацию об структуре файлов и каталогов
    /// </summary>
    class TreeItemDescription
    {
        /// <summary>
        /// Говорит, что нужно искать в подкаталогах
        /// </summary>
        public readonly bool SearchSubDirs = false;
        /// <summary>
        /// Имя файла или каталога
        /// </summary>
        public readonly string ItemName = "";
        /// <summary>
        /// Описание файла или каталога
        /// </summary>
        public readonly string ItemAlias = "";
        /// <summary>
        /// Допустимые состояния
        /// </summary>
        public readonly NodeState AllowedStates = NodeState.None;
        /// <summary>
        /// Состояния, которые можно отображать
        /// </summary>
        public readonly NodeState VisibleStates = NodeState.None;
        /// <summary>
        /// Нужно ли убрать неуникальную часть из имени файла
        /// </summary>
        public readonly bool RemoveNoUniquePart = true;

        /// <summary>
        /// Конструктор без необязательных параметров
        /// </summary>
        /// <param name="descriptionName">Имя файла или каталога</param>
        /// <param name="descriptionAlias">Описание файла или каталога</param>
        /// <param name="allowedStates">Допустимые состояния</param>
        /// <param name="visibleStates">Отображаемые состояния</param>
        public TreeItemDescription(string descriptionName, string descriptionAlias, NodeState allowedStates, NodeState visibleStates)
        {
            ItemName = descriptionName;
            ItemAlias = descriptionAlias;
            AllowedStates = allowedStates;
            VisibleStates = visibleStates;
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="descriptionName">Имя файла или каталога</param>
        /// <param name="descriptionAlias">Описание файла или каталога</param>
        /// <param name="allowedStates">Допустимые состояния</param>
        /// <param name="visibleStates">Отображаемые состояния</param>
        /// <param name="goSubDirs">Нужно ли искать в подкаталогах</param>
        public TreeItemDescription(string descriptionName, string descriptionAlias, NodeState allowedStates, NodeState visibleStates, bool goSubDirs)
            : this(descriptionName, descriptionAlias, allowedStates, visibleStates)
        {
            SearchSubDirs = goSubDirs;
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="descriptionName">Имя файла или каталога</param>
        /// <param name="descriptionAlias">Описание файла или каталога</param>
        /// <param name="allowedStates">Допустимые состояния</param>
        /// <param name="visibleStates">Отображаемые состояния</param>
        /// <param name="goSubDirs">Нужно ли искать в подкаталогах</param>
        /// <param name="remNoUniqPart">Нужно ли убрать неуникальную часть из имени файла</param>
        public TreeItemDescription(string descriptionName, string descriptionAlias, NodeState allowedStates, NodeState visibleStates, bool goSubDirs, bool remNoUniqPart)
            : this(descriptionName, descriptionAlias, allowedStates, visibleStates, goSubDirs)
        {
            RemoveNoUniquePart = remNoUniqPart;
        }
    }

    #endregion //TreeItemDescription
}
