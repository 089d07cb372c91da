// Stand-in for UnityEngine.Transform: a parent/children hierarchy where the translation follows the
// parent; scale and rotation belong to the object itself.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        Transform mParent;
        internal List<Transform> listChildren = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position
        {
            get { return ReferenceEquals(mParent, null) ? localPosition : mParent.position + localPosition; }
            set { localPosition = ReferenceEquals(mParent, null) ? value : value - mParent.position; }
        }

        public Transform parent
        {
            get { return mParent; }
            set { SetParent(value); }
        }

        internal void Detach()
        {
            if (!ReferenceEquals(mParent, null)) mParent.listChildren.Remove(this);
            mParent = null;
        }

        // Keeps the world position, as Unity's parent setter does.
        public void SetParent(Transform newParent)
        {
            Vector3 vWorld = position;
            bool bWasActive = gameObject.activeInHierarchy;
            Detach();
            mParent = newParent;
            if (!ReferenceEquals(newParent, null)) newParent.listChildren.Add(this);
            position = vWorld;
            Engine.OnActiveChanged(gameObject, bWasActive);
        }
    }
}
