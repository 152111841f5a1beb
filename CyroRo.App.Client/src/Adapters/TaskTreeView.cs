/*
 * Shows a task hierarchy as a tree under one root node whose Tag is null. Every other node carries
 * its DtoTask in Tag and is registered in nodeMapper under the task id, so add, update, delete and
 * job changes find nodes without a search. InitializeNodes must run before PopulateTree, which
 * builds the nodes recursively from a TaskTree. Icons come from container, pinned and job state
 * plus the expanded state and are refreshed on expand and collapse. The two mapper functions
 * translate between nodes and ids for saving and restoring tree status.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;

using Soldetix.Raldalor;
using Soldetix.Raldalor.Types;
using CyroRo.Server;
using CyroRo.App.Settings;
#warning reviewed 2010-04-07

namespace CyroRo.App.Adapters
{
  public partial class TaskTreeView
  : TreeView, ITaskSelectionProvider
  {
    /// <summary>
    /// Indices into taskImages, which the constructor assigns as the ImageList; each must match the
    /// position of its image in that list.
    /// </summary>
    private const int IconFolderCollaped        = 0;
    private const int IconFolderExpanded        = 1;      
    private const int IconTaskPinned            = 2;
    private const int IconTaskRegular           = 3;
    private const int IconTaskPinnedRunning     = 4;
    private const int IconTaskRegularRunning    = 5;

    /// <summary>
    /// Null until InitializeNodes runs; its Tag stays null, so icon logic treats it as a folder and
    /// NodeToKeyMapper maps it to a null id.
    /// </summary>
    private TreeNode rootNode;
    /// <summary>
    /// Holds every task node but never the root; entries must be removed whenever their node leaves
    /// the tree.
    /// </summary>
    private Dictionary<RaldalorInt, TreeNode> nodeMapper;
    /// <summary>
    /// Id of the task marked as the running job, compared in GetNodeIconIndex.
    /// </summary>
    private RaldalorInt jobTaskId;
    
    public TaskTreeView()
    {
      InitializeComponent();

      rootNode = null;
      ImageList = taskImages;

      nodeMapper = new Dictionary<RaldalorInt, TreeNode>();
    }

    internal void InitializeNodes()
    {
      // Both are cleared together so the mapper never points at nodes from an earlier tree.
      Nodes.Clear();
      nodeMapper.Clear();

      // Initialize root node
      rootNode = new TreeNode(rootNodeText.ResText);
      SetupNodeIcon(rootNode, null);
      Nodes.Add(rootNode);
    }

    internal void PopulateTree(TaskTree taskHierarchy)
    {
      if (taskHierarchy == null)
        throw RaldalorAssert.ParameterIsNull("TaskTreeView.PopulateTree", "taskHierarchy");
      if (rootNode == null)
        throw RaldalorAssert.VariableIsNull("TaskTreeView.PopulateTree", "rootNode");

      // Add all children to root node
      PopulateTasks(taskHierarchy, rootNode.Nodes, taskHierarchy.EnumerateTasks(RaldalorInt.Null));
      rootNode.Expand();
    }

    private void PopulateTasks(TaskTree taskHierarchy, TreeNodeCollection nodeCollection, IEnumerable<DtoTask> taskOnLevel)
    {
      TreeNode newTreeNode;

      // Depth first: each node is added before its children, so the parent node exists when they
      // are attached.
      foreach (DtoTask child in taskOnLevel)
      {
        newTreeNode = AddTask(nodeCollection, child);
        PopulateTasks(taskHierarchy, newTreeNode.Nodes, taskHierarchy.EnumerateTasks(child.Id));
      }
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      // Right-click selects the node under the pointer before base handling; a click on empty
      // space keeps the old selection.
      if (e.Button == MouseButtons.Right)
      {
        TreeNode selectedTreeNode = GetNodeAt(e.X, e.Y);
        if (selectedTreeNode != null)
        {
          // Force selection of the clicked node instead of the previously selected node
          SelectedNode = selectedTreeNode; 
        }
      }
      
      base.OnMouseDown(e);
    }

    protected override void OnAfterExpand(TreeViewEventArgs e)
    {
      // Folders switch between open and closed icons; task icons come out unchanged.
      SetupNodeIcon(e.Node);

      base.OnAfterExpand(e);
    }

    protected override void OnAfterCollapse(TreeViewEventArgs e)
    {
      SetupNodeIcon(e.Node);

      base.OnAfterCollapse(e);
    }


    /*
     * ITaskSelectionProvider members
     */
    public TaskSelectionType TaskSelectionType
    {
      get
      {
        // None when nothing is selected, RootTask for the root node, and RegularTask for every
        // node built from a DtoTask.
        if (SelectedNode == null)
          return TaskSelectionType.None;
        
        if (!ReferenceEquals(SelectedNode, rootNode))
          return TaskSelectionType.RegularTask;

        return TaskSelectionType.RootTask;
      }
    }

    public DtoTask SelectedTask
    {
      get
      {
        if (TaskSelectionType != TaskSelectionType.RegularTask)
          return null;

        return (DtoTask)SelectedNode.Tag;
      }
    }

    private RaldalorInt SelectedTaskId
    {
      get
      {
        if (TaskSelectionType != TaskSelectionType.RegularTask)
          return RaldalorInt.Null;
        return ((DtoTask)SelectedNode.Tag).Id;
      }
    }

    internal void AddTask(DtoTask task)
    {
      if (task == null)
        throw RaldalorAssert.ParameterIsNull("TaskTreeView.AddTask", "task");

      // GetNode throws for an unknown parent id, so a parent must be added before its children.
      AddTask((task.ParentId.IsNotNull) ? GetNode(task.ParentId).Nodes : rootNode.Nodes, task);
    }

    internal void UpdateTask(DtoTask task, out bool outSelectedTaskUpdated)
    {
      if (task == null)
        throw RaldalorAssert.ParameterIsNull("TaskTreeView.UpdateTask", "task");

      // The comparison happens before the node is rewritten, while the selection still reflects
      // the old node.
      outSelectedTaskUpdated = task.Id == this.SelectedTaskId;

      SetupNode(GetNode(task.Id), task);
    }

    internal void DeleteTask(RaldalorInt taskId)
    {
      if (taskId.IsNull)
        throw RaldalorAssert.RaldalorParameterIsNull("TaskTreeView.DeleteTask", "taskId");

      TreeNode nodeToBeDeleted = GetNode(taskId);

      // Remove the complete subnodeline from the node mapping
      RecurseNodes(nodeToBeDeleted,
        delegate(TreeNode node)
        {
          RemoveNodeFromDictionary((DtoTask)node.Tag);
        }
      );

      // Remove node from tree
      TreeNode parentNode = nodeToBeDeleted.Parent;
      // A deleted node always has a parent, because GetNode only returns task nodes and top-level
      // ones hang under the root.
      parentNode.Nodes.Remove(nodeToBeDeleted);

      // Although we removed the selected node the tree does not send us an update.
      // So we have to handle the case here:
      if (SelectedNode == null)
      {
        SelectedNode = parentNode;  // causes a TaskSelectionChange
      }
    }

    internal void ChangeJob(RaldalorInt taskId)
    {
      // Only a real change touches icons. Example: job moving from 7 to 9 resets node 7 to its
      // plain icon and gives node 9 a running icon; GetNode throws if either id is missing.
      if (jobTaskId != taskId)
      {

        RaldalorInt oldJobTaskId = jobTaskId;
        jobTaskId = taskId;

        if (rootNode != null) // if tree available -> change icons
        {
          if (oldJobTaskId.IsNotNull) 
          {
            TreeNode oldJobNode = GetNode(oldJobTaskId);
            SetupNodeIcon(oldJobNode);
          }
          if (jobTaskId.IsNotNull) 
          {
            TreeNode newJobNode = GetNode(jobTaskId);
            SetupNodeIcon(newJobNode);
          }
        }
      }
    }
    /// <summary>
    /// Applies the action to the node first, then to each descendant.
    /// </summary>
    private void RecurseNodes(TreeNode node, Action<TreeNode> treeNodeAction)
    {
      treeNodeAction(node);
      foreach (TreeNode childNode in node.Nodes)
      {
        RecurseNodes(childNode, treeNodeAction);
      }
    }
    
    /// <summary>
    /// Throws through ExLocal instead of returning null, so callers never handle a missing node.
    /// </summary>
    private TreeNode GetNode(RaldalorInt taskId)
    {
      if (nodeMapper.ContainsKey(taskId))
      {
        return nodeMapper[taskId];
      }

      throw ExLocal.TaskTreeView_MissingNode(taskId);
    }

    private void SetupNode(TreeNode treeNode, DtoTask task)
    {
      treeNode.Tag = task;
      treeNode.Text = task.Name.ValueNative;

      SetupNodeIcon(treeNode, task);
    }

    private void SetupNodeIcon(TreeNode treeNode)
    {
      SetupNodeIcon(treeNode, treeNode.Tag as DtoTask);
    }

    private void SetupNodeIcon(TreeNode treeNode, DtoTask task)
    {
      // The same index is used for the selected image, so selecting a node does not change its
      // icon.
      treeNode.ImageIndex = treeNode.SelectedImageIndex = GetNodeIconIndex(task, treeNode.IsExpanded);
    }

    /// <summary>
    /// Example: a collapsed container gives 0, a pinned task that is the job gives 4, and a
    /// non-pinned, non-job task gives 3.
    /// </summary>
    private int GetNodeIconIndex(DtoTask task, bool isExpanded)
    {
      // if we have either the root node or a folder we have a three state symbol
      if (task == null || task.IsContainer.ValueNative)
      {
        return (isExpanded) ? IconFolderExpanded : IconFolderCollaped;
      }
      
      // pinned and job?
      if (task.IsPinned.ValueNative)
      {
        return (task.Id == jobTaskId) ? IconTaskPinnedRunning : IconTaskPinned;
      }

      // not pinned but job?
      return (task.Id == jobTaskId) ? IconTaskRegularRunning : IconTaskRegular;  
    }

    private TreeNode AddTask(TreeNodeCollection nodeCollection, DtoTask task)
    {
      // setup node:
      TreeNode newTreeNode = new TreeNode();
      SetupNode(newTreeNode, task);
      
      nodeCollection.Add(newTreeNode);
      
      // Add reference into mapper dictionary
      nodeMapper.Add(task.Id, newTreeNode);

      return newTreeNode;
    }

    private void RemoveNodeFromDictionary(DtoTask task)
    {
      // The thrown case means the tree and the mapper disagree.
      if (!nodeMapper.ContainsKey(task.Id))
      {
        // Very bad error, tree is corrupt ...
        throw ExLocal.TaskTreeView_NoDeletingNodeInMapper(task.Id);
      }
      nodeMapper.Remove(task.Id);
    }

    /// <summary>
    /// A null id maps to the root; an unknown id gives null rather than throwing, which
    /// RestoreSelection checks for.
    /// </summary>
    private TreeNode KeyToNodeMapper(RaldalorInt taskId)
    {
      if (taskId.IsNull)
        return rootNode;

      return (nodeMapper.ContainsKey(taskId)) ? nodeMapper[taskId] : null;
    }

    private RaldalorInt NodeToKeyMapper(TreeNode node)
    {
      // Inverse of KeyToNodeMapper: the root and a missing node both map to a null id.
      if (node == null || ReferenceEquals(node, rootNode))
        return RaldalorInt.Null;
      return RaldalorCast.Cast<DtoTask>(node.Tag).Id;
    }

    internal void RestoreSavedStatus(TaskTreeViewStatus savedTreeViewStatus)
    {
      // A null saved status leaves the tree as it is.
      if (savedTreeViewStatus != null)
        savedTreeViewStatus.RestoreTree(this, KeyToNodeMapper);
    }

    internal void SaveStatus(TaskTreeViewStatus taskTreeViewStatus)
    {
      taskTreeViewStatus.SaveStatus(this, NodeToKeyMapper);
    }

    internal void RestoreSelection(RaldalorInt iniTaskId)
    {
      TreeNode node = KeyToNodeMapper(iniTaskId);
      if (node != null)
      {
        SelectedNode = node;
      }
    }

  }
}
