using System;
using System.Collections;

namespace DataEdit.Extensions.WPFGUI.Model;

/// <summary>
/// Collection of Command objects
/// </summary>
public class CommandCollection : IList
{
    /// <summary>
    /// A private class to support the IEnumerator implementation
    /// </summary>
    private class CommandCollectionIterator : IEnumerator
    {
        /// <summary>
        /// Wraps the ArrayList enumerator; Current casts each element to Command, so a non-Command
        /// element throws InvalidCastException on read rather than on MoveNext.
        /// </summary>
        IEnumerator enumEntryList;

        public CommandCollectionIterator(IEnumerator enumEntryList)
        {
            this.enumEntryList = enumEntryList;
        }
        public void Reset()
        {
            enumEntryList.Reset();
        }

        object IEnumerator.Current
        {
            get
            {
                // The cast runs on every read of Current, so it is not cached between MoveNext
                // calls.
                return (Command)enumEntryList.Current;
            }
        }

        public bool MoveNext()
        {
            return enumEntryList.MoveNext();
        }
    }

    /// <summary>
    /// array whose elements must be of type Command
    /// </summary>
    private ArrayList alValues = new ArrayList();

    public CommandCollection()
    {

    }

    // IList methods - some implemented in terms of methods already defined

    /// <summary>Add a command to the collection</summary>
    /// <param name="value">Command object to add</param>
    /// <returns>Index at which the command was placed within the collection</returns>
    public int Add(Command value)
    {
        return EntryAdd(value);
    }

    /// <summary>Insert a command in the collection at a specific location</summary>
    /// <param name="index">Index at which the command should be placed within the collection</param>
    /// <param name="value">Command object to add</param>
    public void Insert(int index, Command value)
    {
        EntryInsert(index, value);
    }

    /// <summary>Remove the command from the collection</summary>
    /// <param name="value">Command object to remove</param>
    public void Remove(Command value)
    {
        EntryRemove(value);
    }

    /// <summary>Returns whether a command with the given verb exists in the collection</summary>
    /// <param name="value">Verb of the command to locate in the collection</param>
    /// <returns>True or false</returns>
    public bool Contains(string value)
    {
        // Matches by verb string, unlike Contains(Command), which matches by object equality.
        return (IndexOf(value) == -1) ? false : true;
    }

    /// <summary>Returns whether a specific command exists in the collection</summary>
    /// <param name="value">Command object to locate in the collection</param>
    /// <returns>True or false</returns>
    public bool Contains(Command value)
    {
        return alValues.Contains(value);
    }

    /// <summary>
    /// Returns the zero based index of the given entry key 
    /// </summary>
    /// <param name="value">String verb value to identify the command</param>
    /// <returns>Index where the entry resides within the collection. If it is not in the 
    /// collection (-1) is returned.</returns>
    public int IndexOf(string value)
    {
        // Linear scan returning the first match, so when two commands share a verb only the lower
        // index is found.
        for (int nIndex = 0; nIndex < alValues.Count; nIndex++)
        {
            // Case-sensitive and culture-sensitive comparison; "open" does not match "Open". A
            // null value matches only a command whose Verb is null.
            if (string.Compare(value, ((Command)alValues[nIndex]).Verb, false) == 0)
                return nIndex;
        }
        return -1;
    }

    /// <summary>
    /// Returns the zero based index of the given entry key 
    /// </summary>
    /// <param name="value">Command value to locate within the collection</param>
    /// <returns>Index where the entry resides within the collection. If it is not in the 
    /// collection (-1) is returned.</returns>
    public int IndexOf(Command value)
    {
        return alValues.IndexOf(value);
    }

    /// <summary>Gets or sets the command that resides at a given index within the collection</summary>
    /// <param name="index">Zero based index to retrieve the command</param>
    /// <returns>Command object corresponding to the entry provided</returns>
    /// <remark>
    /// This is a default property so it can be accessed without reference to the collection name
    /// </remark>
    public Command this[int index]
    {
        get
        {
            return (Command)alValues[index];
        }
        // Replacement by index is refused so that every entry passes through EntryAdd or
        // EntryInsert and keeps its duplicate check.
        set
        {
            // To make changes to an entry in the collection, delete the original entry and add a new one
            throw new NotSupportedException("This method is not supported");
        }
    }

    /// <summary>Returns whether the collection is read only</summary>
    /// <returns>Always returns false</returns>
    public bool IsReadOnly
    {
        get { return false; }
    }

    /// <summary>Gets or sets the entry that resides at a given index within the collection</summary>
    /// <param name="index">Zero based index to retrieve the entry</param>
    /// <returns>Entry object corresponding to the entry provided</returns>
    /// <remark>
    /// This is a default property so it can be accessed without reference to the collection name
    /// </remark>
    object IList.this[int index]
    {
        get
        {
            return (Command)alValues[index];
        }
        set
        {
            // To make changes to an entry in the collection, delete the original entry and add a new one
            throw new NotSupportedException("This method is not supported");
        }
    }

    /// <summary>Remove the command at the given index from the collection</summary>
    /// <param name="index">Integer index of the command to remove</param>
    public void RemoveAt(int index)
    {
        EntryRemoveAt(index);
    }

    /// <summary>
    /// Add an Entry in the collection at a specific location
    /// </summary>
    /// <param name="index">
    /// Index at which the command should be placed within the collection
    /// </param>
    /// <param name="value">
    /// Command object to add
    /// </param>
    void IList.Insert(int index, object value)
    {
        // A non-Command value throws InvalidCastException here, before the duplicate check runs.
        EntryInsert(index, (Command)value);
    }

    /// <summary>
    /// Remove the entry from the collection
    /// </summary>
    /// <param name="value">Command object to remove</param>
    void IList.Remove(object value)
    {
        EntryRemove((Command)value);
    }

    /// <summary>
    /// Returns whether a specific entry exists in the collection
    /// </summary>
    /// <param name="value">Command object to locate in the collection</param>
    /// <returns>True or false</returns>
    bool IList.Contains(object value)
    {
        // Unlike the other IList members, this does no cast, so any object type can be passed and
        // simply returns false.
        return alValues.Contains(value);
    }

    /// <summary>Remove all entries from the collection</summary>
    public void Clear()
    {
        EntryClear();
    }

    /// <summary>
    /// Returns the zero based index of the given entry key 
    /// </summary>
    /// <param name="value">Command value to locate within the collection</param>
    /// <returns>
    /// Index where the entry resides within the collection. If it is not in the 
    /// collection (-1) is returned.
    /// </returns>
    int IList.IndexOf(object value)
    {
        return alValues.IndexOf(value);
    }

    /// <summary>
    /// Add a command to the collection
    /// </summary>
    /// <param name="value">Command object to add</param>
    /// <returns>
    /// Index at which the command was placed within the collection
    /// </returns>
    int IList.Add(object value)
    {
        return EntryAdd((Command)value);
    }

    /// <summary>
    /// Fixed size collection
    /// </summary>
    /// <returns>Always returns false</returns>
    public bool IsFixedSize
    {
        get { return false; }
    }

    // ICollection methods - some implemented in terms of methods already defined
    /// <summary>Indicates whether the collection is synchronized</summary>
    /// <returns>Whether the collection is synchronized (thread safe)</returns>
    bool ICollection.IsSynchronized
    {
        // This reflects the inner ArrayList, which is not synchronized unless wrapped, so callers
        // must lock SyncRoot themselves.
        get { return alValues.IsSynchronized; }
    }

    /// <summary>Returns the number of command objects in the collection</summary>
    /// <returns>Number of Command objects stored in the collection</returns>
    public int Count
    {
        get { return alValues.Count; }
    }

    /// <summary>Copy the collection into an array</summary>
    /// <param name="array">The target array that will be used to copy the items</param>
    /// <param name="nOffset">The zero based index within the target array in which to start</param>
    void ICollection.CopyTo(Array array, int nOffset)
    {
        // Copies element by element with no bounds check of its own; an array too short for
        // nOffset plus Count throws partway, leaving earlier slots already written.
        for (int nItems = 0; nItems < alValues.Count; nItems++)
            array.SetValue(alValues[nItems], nOffset + nItems);
    }

    /// <summary>Returns the collection object itself</summary>
    /// <returns>Reference to the collection</returns>
    public object SyncRoot
    {
        // SyncRoot is the collection itself, so anyone locking on this instance shares the same
        // lock.
        get { return this; }
    }

    /// <summary>Returns an enumerator for the value array in the collection</summary>
    /// <returns> IEnumerator that can be used to iterate through the Command objects in the collection </returns>
    public IEnumerator GetEnumerator()
    {
        return new CommandCollectionIterator(alValues.GetEnumerator());
    }


    /// <summary>Add a Command in the collection</summary>
    /// <param name="value">Command object to add</param>
    /// <returns>Index at which the command was placed within the collection</returns>
    private int EntryAdd(Command value)
    {
        // Duplicates are detected by Equals on the Command, not by verb, so two distinct commands
        // with the same verb are both accepted.
        if (alValues.Contains(value) == true)
            throw new ApplicationException("Entry already exists");

        // The parent is set before the add so the command already points at this collection when
        // it becomes visible in the list.
        value.SetParent(this);
        return alValues.Add(value);
    }

    /// <summary>Insert a Command in the collection at a specific location</summary>
    /// <param name="nIndex">Index at which the command should be placed within the collection</param>
    /// <param name="value">Command object to add</param>
    private void EntryInsert(int nIndex, Command value)
    {
        // Unlike EntryAdd, this path does not call SetParent, so inserted commands keep whatever
        // parent they had.
        if (alValues.Contains(value) == true)
            throw new ApplicationException("Entry already exists");

        alValues.Insert(nIndex, value);
    }

    /// <summary>Remove the Command from the collection</summary>
    /// <param name="value">Command object to remove</param>
    private void EntryRemove(Command value)
    {
        int nIndex = alValues.IndexOf(value);

        // Removing a command that is not present is a silent no-op.
        if (nIndex > -1)
            EntryRemoveAt(nIndex);
    }

    /// <summary>Remove the Command at the given index from the collection</summary>
    /// <param name="nIndex">Integer index of the command to remove</param>
    private void EntryRemoveAt(int nIndex)
    {
        // The command is read first because after RemoveAt the index no longer refers to it; its
        // parent is cleared only after it has left the list.
        Command oValue = (Command)alValues[nIndex];

        alValues.RemoveAt(nIndex);
        oValue.SetParent(null);
    }

    /// <summary>Remove all entries from the collection</summary>
    private void EntryClear()
    {
        // Does not clear the parents of the removed commands, unlike EntryRemoveAt.
        if (alValues.Count > 0)
            alValues.Clear();
    }
}
