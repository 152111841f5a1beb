/*
 * Keeps recently opened database paths, newest first. Entries are matched with
 * FileEx.ComparePaths, so duplicates are not stored, and the list holds at most
 * SettingsCenter.MaxMaxRecentDatabases entries. AddInitialize fills the list during loading
 * without setting HasChanges. AddPath and RemovePath set HasChanges when they alter the list.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Xml.Serialization;

using Soldetix.Raldalor;
using Soldetix.Raldalor.IO;

namespace CyroRo.App.Settings
  {
  public sealed class RecentDbList : IEnumerable
    {
    StringCollection recentList;

    #region HasChanges
    
    public bool HasChanges
      {
      get;
      set;
      }
    
    #endregion HasChanges

    internal RecentDbList()
      {
      SetDefaultValues();
      }

    #region System.Collections.IEnumerable Members

    public IEnumerator GetEnumerator()
      {
      return ((IEnumerable)recentList).GetEnumerator();
      }

    #endregion System.Collections.IEnumerable Members

    #region this[int index]

    public string this[int index]
      {
      get
        {
        return recentList[index];
        }
      }

    #endregion this[int index]

    #region Count

    public int Count
      {
      get
        {
        return recentList.Count;
        }
      }

    #endregion Count

    /// <summary>
    /// Appends to the end for loading. Duplicates are skipped, paths past the cap are dropped
    /// without notice, and HasChanges is not touched.
    /// </summary>
    internal void AddInitialize(string path)
      {
      if(recentList.Count < SettingsCenter.MaxMaxRecentDatabases)
        {
        for(int i = 0; i < recentList.Count; ++i)
          if(FileEx.ComparePaths(path, recentList[i]))
            return;

        recentList.Add(path);
        }
      }
    
    /// <summary>
    /// Adding the path that is already first does nothing. Otherwise any existing copy moves to the
    /// front. When the list is full, the last entry is removed before the insert.
    /// </summary>
    public void AddPath(string path)
      {
      if(recentList.Count == 0 || !FileEx.ComparePaths(path, recentList[0]))
        {
        RemovePathIfExists(path);

        if(recentList.Count == SettingsCenter.MaxMaxRecentDatabases)
          recentList.RemoveAt(SettingsCenter.MaxMaxRecentDatabases - 1);

        recentList.Insert(0, path);

        HasChanges = true;
        }
      }

    public void RemovePath(string path)
      {
      if(RemovePathIfExists(path))
        HasChanges = true;
      }

    bool RemovePathIfExists(string path)
      {
      for(int i = 0; i < recentList.Count; ++i)
        if(FileEx.ComparePaths(path, recentList[i]))
          {
          recentList.RemoveAt(i);
          return true;
          }

      return false;
      }

    /// <summary>
    /// Replaces the list with an empty one and clears HasChanges. The constructor relies on this to
    /// create the list.
    /// </summary>
    internal void SetDefaultValues()
      {
      recentList = new StringCollection();

      HasChanges = false;
      }
    }
  }
