/*
 * Transform helpers for destroying or toggling all direct children and for building a
 * slash-separated hierarchy path.
 */
using System;

using UnityEngine;

namespace Assets.Scripts.UI.Utils.Extensions
{
    public static class TransformExtensions
    {
        public static void ClearChildren(this Transform _root)
        {
            // Iterating from the last child keeps the remaining indices valid while children are
            // detached.
            for (int i = _root.childCount - 1; i >= 0; --i)
            {
                Transform _item = _root.GetChild(i);
                if (_item.gameObject != null)
                {
                    if (_item.transform != null)
                    {
                        // Detaching right away removes the child from childCount at once, because
                        // Destroy only takes effect at the end of the frame.
                        _item.transform.parent = null;
                    }
                    UnityEngine.GameObject.Destroy(_item.gameObject);
                }
            }
        }

        public static void SetChildrensVisibility(this Transform _root, bool _status)
        {
            for (int i = _root.childCount - 1; i >= 0; --i)
            {
                Transform _item = _root.GetChild(i);
                if (_item.gameObject != null)
                {
                    _item.gameObject.SetActive(_status);
                }
            }
        }

        public static string GetPath(this Transform _trans)
        {
            if (_trans.parent == null)
            {
                return _trans.name;
            }

            // Recurses up to the top-level parent, so a Button under Panel under Root gives
            // "Root/Panel/Button".
            return String.Format("{0}/{1}", _trans.parent.GetPath(), _trans.name);
        }

    }
}
