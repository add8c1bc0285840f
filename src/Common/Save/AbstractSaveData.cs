/*
 * Abstract ScriptableObject base for save data that reports whether it is local, saves itself
 * locally and merges in another save.
 */
using System;
using UnityEngine;

namespace H.Common
{
    [Serializable]
    public abstract class AbstractSaveData : ScriptableObject
    {
        public abstract bool IsLocal { get; }
        protected bool isLocal;

        public abstract void SaveLocally();
        public abstract void MergeSave(AbstractSaveData mergeWith);
    }
}
