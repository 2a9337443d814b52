/*
 * Keeps one shared table that maps integer keys to DNMemberInfo objects, so callers can pass a key
 * around instead of the object. createEntry issues the next unused nonzero key after the last one
 * issued, get looks a key up, and remove drops it. All table access goes through one lock object.
 */
using System;
using System.Collections;
using com.torrimex.unipaas;
using com.torrimex.unipaas.dotnet;

namespace com.torrimex.rte.dotnet {

    /// <summary>
    ///   This class implements a singleton pattern
    /// </summary>
    public class DNMemberInfoCollection {
        private readonly Hashtable _objTbl = new Hashtable();        

        private int _lastIsn = 0;
        
        private static DNMemberInfoCollection _instance;

        private static Object _memberInfoLock = new Object();
        
        internal static DNMemberInfoCollection getInstance() {
            if (null == _instance) {
                // The check is repeated inside the lock so that two threads racing past the outer
                // check still create only one instance.
                lock (typeof(DNMemberInfoCollection)) {
                    if (null == _instance) {
                        _instance = new DNMemberInfoCollection();
                    }
                }
            }
            return _instance;
        }

        internal int createEntry(DNMemberInfo dnMemberInfo) {
            int isn;
            lock (_memberInfoLock) {
                isn = _lastIsn + 1;
                // Starts at the key after the last one issued and skips 0 and any key still in
                // use. For example, with _lastIsn 4 and keys 5 and 6 taken, the result is 7.
                for (; 0 == isn || _objTbl.ContainsKey(isn); isn++) {
                    if (0 == isn) {
                        // Reaching 0 only writes a debug entry, and the loop keeps searching.
                        RTEmanager.CoreExecutor.WriteDebugToLog(Manager.GetCurrentContextID(), "in DNMemberInfoCollection.createEntry(): key max limit reached");
                    }
                }

                _objTbl[isn] = dnMemberInfo;

                _lastIsn = isn;
                return isn;
            }
        }

        internal DNMemberInfo get(int key) {
            lock(_memberInfoLock) {
                // Hashtable returns null for an absent key, so an unknown key yields null.
                return (DNMemberInfo)_objTbl[key];
            }
        }

        internal void remove(int key) { 
            try {
                lock(_memberInfoLock) { 
                    // Removing an absent key leaves the table unchanged.
                    _objTbl.Remove(key); 
                } 
            } catch (Exception) {
            }
        }
    }
}
